using System;

namespace Demands.Core.Data.DTO.Commands
{
	/// <summary>
	/// Представляет DTO черновика команды.
	/// </summary>
	public class CommandDraftDataDTO : EntityDataDTO
	{
		/// <summary>
		/// Дата создания.
		/// </summary>
		public DateTime CreateTime { get; set; }

		/// <summary>
		/// Дата изменения.
		/// </summary>
		public DateTime LastEditTime { get; set; }

		/// <summary>
		/// Автор черновика.
		/// </summary>
		public ProfileDataDTO Author { get; set; }

		/// <summary>
		/// Тип команды.
		/// </summary>
		public string CommandType { get; set; }

		/// <summary>
		/// Сериализованный в JSON объект команды.
		/// </summary>
		public string ValueJson { get; set; }

		/// <summary>
		/// Идентификатор документа, в котором был создан черновик.
		/// </summary>
		public Guid DocumentId { get; set; }
	}
}

using System.Collections.Generic;

using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;


namespace Demands.Core.Data.DTO.Commands.Documents
{
	/// <summary>
	/// Представляет DTO команды возврата в работу.
	/// </summary>
	public sealed class BackToWorkDocumentCommandDataDTO : DocumentCommandDataDTO<BackToWorkDocumentCommand>
	{
		/// <summary>
		/// Слот исполнения.
		/// </summary>
		public ImplementationSlotDataDTO Slot { get; set; }

		/// <summary>
		/// Текст комментария.
		/// </summary>
		public string Comment { get; set; }

		/// <summary>
		/// Ревокнутые слоты.
		/// </summary>
		public List<ImplementationSlotDataDTO> RevokedSlots { get; set; }

		/// <summary>
		/// Инициализирует новый экземпляр.
		/// </summary>
		public BackToWorkDocumentCommandDataDTO() => RevokedSlots = new List<ImplementationSlotDataDTO>();
	}
}

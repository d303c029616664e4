using System.Collections.Generic;

using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;


namespace Demands.Core.Data.DTO.Commands.Documents
{
	/// <summary>
	/// Представляет DTO команды отказа от выполнения работ.
	/// </summary>
	public sealed class RefuseToImplementDocumentCommandDataDTO : DocumentCommandDataDTO<RefuseToImplementDocumentCommand>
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
		/// Инициализирует новый экземпляр.
		/// </summary>
		public RefuseToImplementDocumentCommandDataDTO() => 
			StartedImplementationSlots = new List<ImplementationSlotDataDTO>();

		/// <summary>
		/// Список начатых слотов исполнения.
		/// </summary>
		public List<ImplementationSlotDataDTO> StartedImplementationSlots { get; set; }
	}
}

using System.Collections.Generic;

using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;


namespace Demands.Core.Data.DTO.Commands.Documents
{
	/// <summary>
	/// Представляет DTO команды отказа от согласования.
	/// </summary>
	public sealed class RefuseToApproveDocumentCommandDataDTO : DocumentCommandDataDTO<RefuseToApproveDocumentCommand>
	{
		/// <summary>
		/// Слот согласования.
		/// </summary>
		public ApprovementSlotDataDTO Slot { get; set; }

		/// <summary>
		/// Текст комментария.
		/// </summary>
		public string Comment { get; set; }

		/// <summary>
		/// Список начатых слотов согласования.
		/// </summary>
		public List<ApprovementSlotDataDTO> StartedApprovementSlots { get; set; }

		/// <summary>
		/// Список начатых слотов исполнения.
		/// </summary>
		public List<ImplementationSlotDataDTO> StartedImplementationSlots { get; set; }

		/// <summary>
		/// Инициализирует новый экземпляр.
		/// </summary>
		public RefuseToApproveDocumentCommandDataDTO()
		{
			// Both lists start empty, so a refusal that starts no further approvement or
			// implementation slots reports empty lists instead of null.
			StartedApprovementSlots = new List<ApprovementSlotDataDTO>();
			StartedImplementationSlots = new List<ImplementationSlotDataDTO>();
		}
	}
}

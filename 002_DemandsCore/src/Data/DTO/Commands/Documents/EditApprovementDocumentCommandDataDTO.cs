using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;

namespace Demands.Core.Data.DTO.Commands.Documents
{
	/// <summary>
	/// Представляет DTO команды редактирования слотов согласования.
	/// </summary>
	public class EditApprovementDocumentCommandDataDTO : DocumentCommandDataDTO<EditApprovementDocumentCommand>
	{
		/// <summary>
		/// Список согласующих.
		/// </summary>
		public List<DocumentApproverDataDTO> Approvers { get; set; } = new List<DocumentApproverDataDTO>();

		/// <summary>
		/// Список целей подписания, которые могут отредактировать.
		/// </summary>
		public List<string> EditablePurposes { get; set; } = new List<string>();

		/// <summary>
		/// Список слотов, которые нужно запустить.
		/// </summary>
		public List<ApprovementSlotDataDTO> StartedApprovementSlots { get; set; } = new List<ApprovementSlotDataDTO>();

		/// <summary>
		/// Список слотов, которые требуется сбросить.
		/// </summary>
		public List<ApprovementSlotDataDTO> ResetApprovementSlots { get; set; } = new List<ApprovementSlotDataDTO>();
	}
}

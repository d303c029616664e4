/*
 * View data for editing approvement. It holds the approver list, the purposes that may be edited,
 * and the approvement slots split by state into Started and Reset. Every list starts empty rather
 * than null.
 */
using System.Collections.Generic;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class EditApprovementDocumentCommandViewDTO : DocumentCommandViewDTO<EditApprovementDocumentCommand>
    {
        /// <summary>
        /// Reuses the approver type nested in the non-generic EditBaseDocumentCommandViewDTO, so
        /// approvers here and in full document edits share one shape.
        /// </summary>
        public List<EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO> Approvers { get; set; } = new List<EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO>();
        public List<string> EditablePurposes { get; set; } = new List<string>();

        /// <summary>
        /// Approvement слоты в состоянии Started
        /// </summary>
        public List<ApprovementSlotViewDTO> StartedApprovementSlots { get; set; } = new List<ApprovementSlotViewDTO>();
        
        /// <summary>
        /// Approvement слоты в состоянии Reset
        /// </summary>
        public List<ApprovementSlotViewDTO> ResetApprovementSlots { get; set; } = new List<ApprovementSlotViewDTO>();
    }
}

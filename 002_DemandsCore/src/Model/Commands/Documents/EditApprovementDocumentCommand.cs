/*
 * Carries approvers, editable purposes, and the approvement slots that are started or reset. Every
 * list starts empty. It implements IStartApprovementCommand through StartedApprovementSlots.
 */
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using System.Collections.Generic;

namespace Demands.Core.Model.Commands.Documents
{
    public class EditApprovementDocumentCommand : DocumentCommand, IStartApprovementCommand
    {
        public List<DocumentApprover> Approvers { get; set; } = new List<DocumentApprover>();

        public List<string> EditablePurposes { get; set; } = new List<string>();

        public List<ApprovementSlot> StartedApprovementSlots { get; set; } = new List<ApprovementSlot>();

        public List<ApprovementSlot> ResetApprovementSlots { get; set; } = new List<ApprovementSlot>();
    }
}

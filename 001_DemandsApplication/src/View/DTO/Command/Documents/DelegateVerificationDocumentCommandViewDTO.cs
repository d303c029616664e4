/*
 * Command to delegate a verification slot to a responsible appointment, carrying the granter's
 * verification delegation and a comment.
 */
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public sealed class DelegateVerificationDocumentCommandViewDTO : DocumentCommandViewDTO<DelegateVerificationDocumentCommand>, IHaveComment
    {
        public VerificationSlotViewDTO Slot { get; set; }

        public AppointmentViewDTO Responsible { get; set; }

        public VerificationDelegationViewDTO GranterDelegation { get; set; }

        public string Comment { get; set; }
    }
}

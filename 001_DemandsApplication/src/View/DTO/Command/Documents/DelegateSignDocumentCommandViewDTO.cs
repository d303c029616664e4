/*
 * Command to delegate signing of an approval slot to another appointment, with a comment and a
 * flag allowing delegation on behalf of the granter.
 */
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public sealed class DelegateSignDocumentCommandViewDTO : DocumentCommandViewDTO<DelegateSignDocumentCommand>, IHaveComment
    {
        public ApprovementSlotViewDTO Slot { get; set; }

        public AppointmentViewDTO Signer { get; set; }

        public bool AllowDelegateOnBehalfOfGranter { get; set; }

        public string Comment { get; set; }
    }
}

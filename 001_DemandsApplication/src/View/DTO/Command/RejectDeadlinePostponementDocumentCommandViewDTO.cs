using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command
{
    /// <summary>
    /// Rejects the postponement of a deadline proposed to the user, on an implementation slot or on
    /// one of its delegations, with the decision's comment.
    /// </summary>
    public class RejectDeadlinePostponementDocumentCommandViewDTO : DocumentCommandViewDTO<RejectDeadlinePostponementDocumentCommand>, IHaveComment
    {
        public ImplementationSlotViewDTO ImplementationSlot { get; set; }

        public ImplementationDelegationViewDTO ImplementationDelegation { get; set; }

        public string Comment { get; set; }
    }
}

/*
 * Refuses to approve on one approvement slot. It carries that slot and a comment through the
 * IHaveComment contract.
 */
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public sealed class RefuseToApproveDocumentCommandViewDTO : DocumentCommandViewDTO<RefuseToApproveDocumentCommand>, IHaveComment
    {
        public ApprovementSlotViewDTO Slot { get; set; }
        
        public string Comment { get; set; }
    }
}

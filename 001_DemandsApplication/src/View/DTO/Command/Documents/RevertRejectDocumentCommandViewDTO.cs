/*
 * Reverts a rejection on one approvement slot, holding that slot and a comment for IHaveComment.
 */
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class RevertRejectDocumentCommandViewDTO : DocumentCommandViewDTO<RevertRejectDocumentCommand>, IHaveComment
    {
        public ApprovementSlotViewDTO Slot { get; set; }
        public string Comment { get; set; }
    }
}

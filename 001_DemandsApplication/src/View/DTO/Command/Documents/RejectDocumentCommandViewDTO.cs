/*
 * Rejects on one approvement slot, carrying the slot and a comment for IHaveComment.
 */
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class RejectDocumentCommandViewDTO : DocumentCommandViewDTO<RejectDocumentCommand>, IHaveComment
    {
        public ApprovementSlotViewDTO Slot { get; set; }
        
        public string Comment { get; set; }
    }
}

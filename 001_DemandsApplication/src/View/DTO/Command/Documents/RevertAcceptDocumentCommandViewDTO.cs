/*
 * Reverts an acceptance on one approvement slot, carrying the slot and a comment exposed through
 * IHaveComment.
 */
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class RevertAcceptDocumentCommandViewDTO : DocumentCommandViewDTO<RevertAcceptDocumentCommand>, IHaveComment
    {
        public string Comment { get; set; }
        public ApprovementSlotViewDTO Slot { get; set; }
    }
}

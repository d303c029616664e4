/*
 * Preapproves a document. It carries both an approvement slot and a preapprovement slot, plus the
 * comment required by IHaveComment.
 */
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class PreapproveDocumentCommandViewDTO : DocumentCommandViewDTO<PreapproveDocumentCommand>, IHaveComment
    {
        public ApprovementSlotViewDTO ApprovementSlot { get; set; }
        public PreapprovementSlotViewDTO PreapprovementSlot { get; set; }

        public string Comment { get; set; }
    }
}

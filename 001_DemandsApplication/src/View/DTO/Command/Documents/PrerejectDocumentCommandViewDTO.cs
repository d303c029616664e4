/*
 * Prerejects a document. It holds the same pair of approvement and preapprovement slots as
 * preapproval, together with a comment for IHaveComment.
 */
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class PrerejectDocumentCommandViewDTO : DocumentCommandViewDTO<PrerejectDocumentCommand>, IHaveComment
    {
        public ApprovementSlotViewDTO ApprovementSlot { get; set; }
        public PreapprovementSlotViewDTO PreapprovementSlot { get; set; }

        public string Comment { get; set; }
    }
}

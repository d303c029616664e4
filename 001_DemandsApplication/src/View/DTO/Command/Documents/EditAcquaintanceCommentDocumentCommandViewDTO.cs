/*
 * Command to edit the comment left on an acquaintance slot, pairing the slot with the comment
 * text.
 */
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class EditAcquaintanceCommentDocumentCommandViewDTO : DocumentCommandViewDTO<EditAcquaintanceCommentDocumentCommand>, IHaveComment
    {
        public AcquaintanceSlotViewDTO Slot { get; set; }

        public string Comment { get; set; }
    }
}

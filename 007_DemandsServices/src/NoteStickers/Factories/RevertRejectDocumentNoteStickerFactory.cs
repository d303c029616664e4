/*
 * Words the note when a rejection is reverted, and says "your document" only to the receiver whose
 * appointment matches the author's. The simple variant always uses the neutral wording, and the
 * command's comment becomes the remark.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Services.NoteStickers.Factories
{
    // + Отмена отказа
    public class RevertRejectDocumentNoteStickerFactory : NoteStickerFactory<RevertRejectDocumentCommand>
    {
        protected override string GetTextTemplate(NoteStickerSource<RevertRejectDocumentCommand> source)
        {
            // An unequal appointment, including any other receiver, gets the neutral wording.
            var template = source.Document.AuthorProfile.Appointment != source.Receiver.Appointment
                ? "[author] вернул[ending2] к рассмотрению документа."
                : "[author] вернул[ending2] к рассмотрению вашего документа.";
            return template;
        }

        protected override string GetSimpleTextTemplate(NoteStickerSource<RevertRejectDocumentCommand> source, ProfileHistoryItem profileHistoryItem)
        {
            return "[author] вернул[ending2] к рассмотрению документа.";
        }

        protected override string GetRemark(NoteStickerSource<RevertRejectDocumentCommand> source)
        {
            return source.Command.Comment;
        }
    }
}

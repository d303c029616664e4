/*
 * Words the note when an acceptance is reverted, and says "your document" only to the receiver
 * whose appointment matches the author's. The simple variant always uses the neutral wording, and
 * the command's comment becomes the remark. These templates use the [ending2] marker rather than
 * [ending].
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Services.NoteStickers.Factories
{
    // + Отмена согласования
    public class RevertAcceptDocumentNoteStickerFactory : NoteStickerFactory<RevertAcceptDocumentCommand>
    {
        protected override string GetTextTemplate(NoteStickerSource<RevertAcceptDocumentCommand> source)
        {
            var template = source.Document.AuthorProfile.Appointment != source.Receiver.Appointment
                ? "[author] вернул[ending2] к рассмотрению документа."
                : "[author] вернул[ending2] к рассмотрению вашего документа.";
            return template;
        }

        /// <summary>
        /// Ignores the receiver and the profile history item, so the author is never told it is
        /// their document.
        /// </summary>
        protected override string GetSimpleTextTemplate(NoteStickerSource<RevertAcceptDocumentCommand> source, ProfileHistoryItem profileHistoryItem)
        {
            return "[author] вернул[ending2] к рассмотрению документа.";
        }

        protected override string GetRemark(NoteStickerSource<RevertAcceptDocumentCommand> source)
        {
            return source.Command.Comment;
        }
    }
}

/*
 * Words the note for a rejected document, telling the receiver when the rejected document is their
 * own, and attaches the rejection comment as the remark.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Services.NoteStickers.Factories
{
    // + Отклонение документа
    public class RejectDocumentNoteStickerFactory : NoteStickerFactory<RejectDocumentCommand>
    {
        protected override string GetTextTemplate(NoteStickerSource<RejectDocumentCommand> source)
        {
            // Compares the author's appointment with the receiver's; only an equal appointment
            // gets the "your document" wording.
            var template = source.Document.AuthorProfile.Appointment != source.Receiver.Appointment
                ? "[author] отклонил[ending] документ."
                : "[author] отклонил[ending] ваш документ.";
            return template;
        }
        /// <summary>
        /// The simple variant always returns the neutral wording and ignores the profile history
        /// item.
        /// </summary>
        protected override string GetSimpleTextTemplate(NoteStickerSource<RejectDocumentCommand> source, ProfileHistoryItem profileHistoryItem)
        {
            return "[author] отклонил[ending] документ.";
        }

        protected override string GetRemark(NoteStickerSource<RejectDocumentCommand> source)
        {
            return source.Command.Comment;
        }
    }
}

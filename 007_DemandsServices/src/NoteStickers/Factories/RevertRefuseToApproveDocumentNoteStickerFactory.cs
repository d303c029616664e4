/*
 * Words the note when a refusal to approve is reverted, and says "your document" only to the
 * receiver whose appointment matches the author's. The command's comment becomes the remark. The
 * wording is the same as for reverted acceptance and reverted rejection.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Services.NoteStickers.Factories
{
    // + Отмена отказа на согласования
    public class RevertRefuseToApproveDocumentNoteStickerFactory : NoteStickerFactory<RevertRefuseToApproveDocumentCommand>
    {
        protected override string GetTextTemplate(NoteStickerSource<RevertRefuseToApproveDocumentCommand> source)
        {
            var template = source.Document.AuthorProfile.Appointment != source.Receiver.Appointment
                ? "[author] вернул[ending2] к рассмотрению документа."
                : "[author] вернул[ending2] к рассмотрению вашего документа.";
            return template;
        }

        /// <summary>
        /// The simple variant always uses the neutral wording and ignores the profile history item.
        /// </summary>
        protected override string GetSimpleTextTemplate(NoteStickerSource<RevertRefuseToApproveDocumentCommand> source, ProfileHistoryItem profileHistoryItem)
        {
            return "[author] вернул[ending2] к рассмотрению документа.";
        }

        protected override string GetRemark(NoteStickerSource<RevertRefuseToApproveDocumentCommand> source)
        {
            return source.Command.Comment;
        }
    }
}

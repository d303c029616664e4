/*
 * Gives a fixed text for a revoked document, allows profile history text for every source, and
 * uses the command's comment as the remark.
 */
using Demands.Core.Model.Commands.Documents;

namespace Demands.Services.NoteStickers.Factories
{
    // + Отозван документ
    public class RevokeDocumentNoteStickerFactory : NoteStickerFactory<RevokeDocumentCommand>
    {
        protected override string GetTextTemplate(NoteStickerSource<RevokeDocumentCommand> source)
        {
            return "[author] отозвал[ending] документ.";
        }

        protected override bool CanCreateProfileHistoryText(NoteStickerSource<RevokeDocumentCommand> source)
        {
            return true;
        }

        protected override string GetRemark(NoteStickerSource<RevokeDocumentCommand> source)
        {
            return source.Command.Comment;
        }
    }
}

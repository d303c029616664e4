/*
 * Gives only a plain history text for document edits. CanCreate always returns false, so no
 * regular sticker is made for this command.
 */
using Demands.Core.Model.Commands.Documents;

namespace Demands.Services.NoteStickers.Factories
{
    public class EditDocumentCommandNoteStickerFactory : NoteStickerFactory<EditDocumentCommand>
    {
        protected override bool CanCreate(NoteStickerSource<EditDocumentCommand> source)
        {
            return false;
        }

        protected override string GetSimpleTextTemplate(NoteStickerSource<EditDocumentCommand> source, Core.Model.ProfileHistoryItem profileHistoryItem)
        {
            return "[author] отредактировал[ending] документ";
        }
    }
}

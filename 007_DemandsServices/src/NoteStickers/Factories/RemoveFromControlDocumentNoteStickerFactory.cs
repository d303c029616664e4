/*
 * Supplies a stop-tracking text for removal from control, but CanCreate returns false for every
 * source, so the text is never used to build a note.
 */
using Demands.Core.Model.Commands.Documents;

namespace Demands.Services.NoteStickers.Factories
{
    // + Удален с контроля
    public class RemoveFromControlDocumentNoteStickerFactory : NoteStickerFactory<RemoveFromControlDocumentCommand>
    {
        protected override bool CanCreate(NoteStickerSource<RemoveFromControlDocumentCommand> source)
        {
            return false;
        }

        protected override string GetTextTemplate(NoteStickerSource<RemoveFromControlDocumentCommand> source)
        {
            return "[author] перестал[ending] отслеживать документ.";
        }
    }
}

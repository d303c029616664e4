/*
 * Carries an Obsolete attribute whose message says the command is no longer used. CanCreate
 * returns false for every source, and the factory supplies only a simple text template.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Services.NoteStickers.Factories
{
    [Obsolete("Команда устарела и больше не используется")]
    public class RevertEditDocumentCommandNoteStickerFactory : NoteStickerFactory<RevertEditDocumentCommand>
    {
        protected override bool CanCreate(NoteStickerSource<RevertEditDocumentCommand> source)
        {
            return false;
        }

        protected override string GetSimpleTextTemplate(NoteStickerSource<RevertEditDocumentCommand> source, ProfileHistoryItem profileHistoryItem)
        {
            return "[author] отменили[ending] редактирование документа";
        }
    }
}

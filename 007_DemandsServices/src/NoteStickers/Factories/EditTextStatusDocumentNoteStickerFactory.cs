/*
 * Supplies only the status-change text, which appends the command's text status to a fixed
 * sentence, while CanCreate returns false. A null status adds nothing, because string
 * concatenation treats null as empty.
 */
using Demands.Core;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Services.NoteStickers.Factories
{
    public class EditTextStatusDocumentNoteStickerFactory : NoteStickerFactory<EditTextStatusDocumentCommand>
    {
        protected override bool CanCreate(NoteStickerSource<EditTextStatusDocumentCommand> source)
        {
            return false;
        }
        
        protected override string GetTextTemplate(NoteStickerSource<EditTextStatusDocumentCommand> source)
        {
            return "[author] указал[ending] статус документа. " + source.Command.TextStatus;
        }
    }
}

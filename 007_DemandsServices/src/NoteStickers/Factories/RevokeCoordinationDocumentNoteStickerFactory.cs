/*
 * Gives a fixed revoke text for the coordination revoke command and allows profile history text
 * for every source.
 */
using Demands.Core.Model.Commands.Documents;

namespace Demands.Services.NoteStickers.Factories
{
    // + Отозван с согласования 
    public class RevokeCoordinationDocumentNoteStickerFactory : NoteStickerFactory<RevokeCoordinationDocumentCommand>
    {
        protected override string GetTextTemplate(NoteStickerSource<RevokeCoordinationDocumentCommand> source)
        {
            return "[author] отозвал[ending] регистрацию документа.";
        }

        protected override bool CanCreateProfileHistoryText(
            NoteStickerSource<RevokeCoordinationDocumentCommand> source)
        {
            return true;
        }
    }
}

/*
 * Notes a revoked acquaintance for receivers who are members of any revoked slot. The text is
 * fixed, and CanCreateProfileHistoryText returns true for every source.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;

namespace Demands.Services.NoteStickers.Factories
{
    public class RevokeAcquaintanceDocumentNoteStickerFactory : NoteStickerFactory<RevokeAcquaintanceDocumentCommand>
    {
        protected override bool CanCreate(NoteStickerSource<RevokeAcquaintanceDocumentCommand> source)
        {
            // An empty RevokedSlots list gives false, so no note is made.
            return source.Command.RevokedSlots.Any(x => x.HasMember(source.Receiver.Appointment));
        }

        protected override string GetTextTemplate(NoteStickerSource<RevokeAcquaintanceDocumentCommand> source)
        {
            return "[author] отозвал[ending] ознакомление с документом.";
        }

        protected override bool CanCreateProfileHistoryText(
            NoteStickerSource<RevokeAcquaintanceDocumentCommand> source)
        {
            return true;
        }
    }
}

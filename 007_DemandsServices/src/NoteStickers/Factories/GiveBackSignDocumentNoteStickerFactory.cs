/*
 * Tells the granter of a returned delegation that the document was handed back. The text says
 * whether the document had been delegated or escalated.
 */
using System;
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;

namespace Demands.Services.NoteStickers.Factories
{
    public class GiveBackSignDocumentNoteStickerFactory : NoteStickerFactory<GiveBackSignDocumentCommand>
    {
        protected override Boolean CanCreate(NoteStickerSource<GiveBackSignDocumentCommand> source)
        {
            // A null ReturnedDelegation makes the left side null, so the comparison fails for a
            // receiver that has an appointment.
            return source.Command.ReturnedDelegation?.Granter == source.Receiver.Appointment;
        }

        protected override String GetSimpleTextTemplate(NoteStickerSource<GiveBackSignDocumentCommand> source, Demands.Core.Model.ProfileHistoryItem profileHistoryItem)
        {
            // Any reason other than Delegation or Escalation leaves the adjective empty, which
            // leaves two spaces between the verb and the noun.
            var reasonText = source.Command.ReturnedDelegation.Reason == ApprovementDelegationReason.Delegation
                ? "делегированный"
                : source.Command.ReturnedDelegation.Reason == ApprovementDelegationReason.Escalation
                    ? "эскалированный"
                    : "";

            return $"[author] вернул[ending] {reasonText} документ.";
        }
        
        protected override string GetRemark(NoteStickerSource<GiveBackSignDocumentCommand> source)
        {
            return source.Command.Comment;
        }
    }
}

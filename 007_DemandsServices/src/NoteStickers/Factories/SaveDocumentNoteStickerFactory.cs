/*
 * Picks the note sticker text a receiver sees when a document is saved, checking three cases in
 * priority order. The first case is a draft top-level delegation, started by the command and
 * signed by the receiver. The second is an acquaintance slot started for the receiver, and the
 * last is a plain re-registration message. In the acquaintance case the document history decides
 * between first and repeated acquaintance.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Core.Model.Extensions;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;

namespace Demands.Services.NoteStickers.Factories;

public class SaveDocumentNoteStickerFactory: 
    NoteStickerFactory<SaveDocumentCommand>
{
    protected override string GetTextTemplate(
        NoteStickerSource<SaveDocumentCommand> source)
    {
        // The delegation case comes first, so a receiver who is both signer and acquaintance owner
        // gets only the responsibility text.
        var delegation = GetDelegation(source);
        if (delegation != null)
        {
            if (delegation.IsAssignedToOrgUnit())
            {
                return "[author] повторно зарегистрировал[ending] документ " +
                       "и назначил[ending] ваше подразделение ответственным.";
            }
            if (delegation.IsAssignedToOrgGroup())
            {
                return "[author] повторно зарегистрировал[ending] документ " +
                       "и назначил[ending] вашу группу ответственной.";
            }

            // For a personal delegation the adjective follows the signer's gender: Feminine gives
            // the feminine form and any other value the masculine one.
            var responsibleAs = delegation.Signer.Employee.Gender == Gender.Feminine
                ? "ответственной"
                : "ответственным";
            return "[author] изменил[ending] документ " +
                   $"и назначил[ending] вас {responsibleAs}.";
        }

        if (GetAcquaintanceSlot(source) != null)
        {
            // If the receiver's appointment already has an acquaintance command in the history,
            // the text says "repeated acquaintance".
            if (!IsReacquaintance(
                    source.Document,
                    source.Receiver.Appointment))
            {
                return "[author] повторно зарегистрировал[ending] документ " +
                       "и отправил[ending] вам на ознакомление.";
            }

            return "[author] повторно зарегистрировал[ending] документ " +
                   "и отправил[ending] вам на повторное ознакомление.";
        }

        return "[author] повторно зарегистрировал[ending] документ.";
    }

    private ImplementationDelegation? GetDelegation(
        NoteStickerSource<SaveDocumentCommand> source)
    {
        if (source.Document == null)
        {
            return null;
        }

        // Considers only slots owned by the author's appointment. Within them it keeps delegations
        // that have no granter, are still Draft and are signed by the receiver, and takes the
        // first match. A null document skips this, so the text falls through to the later cases.
        return source.Command.StartedImplementationSlots
            .Where(x => x.Owner == source.HistoryItem.Profile.Appointment)
            .SelectMany(x => x.Delegations)
            .Where(x => x.GranterDelegation == null)
            .Where(x => x.ImplementationState == ImplementationState.Draft)
            .Where(x => x.Signer == source.Receiver.Appointment)
            .FirstOrDefault();
    }

    private AcquaintanceSlot? GetAcquaintanceSlot(
        NoteStickerSource<SaveDocumentCommand> source)
    {
        return source.Command.StartedAcquaintanceSlots
            .Where(x => x.Owner == source.Receiver.Appointment)
            .FirstOrDefault();
    }

    private bool IsReacquaintance(
        Document document,
        Appointment acquaintanceOwner)
    {
        // A null document gives false through the null-conditional and ?? false.
        return document?.History
                   .Where(x => x.Profile.Appointment == acquaintanceOwner)
                   .Any(x => x.Command is AcquaintanceWithDocumentCommand)
               ?? false;
    }
}

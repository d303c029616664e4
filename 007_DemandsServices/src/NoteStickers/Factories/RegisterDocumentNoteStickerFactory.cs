/*
 * Builds the note text a receiver sees when a document is registered, choosing among several
 * templates. If the receiver's profile history item records a send-to-approvement command, the
 * text depends on whether the receiver owns one of the approvement slots the command started.
 * Otherwise the receiver's own first-level implementation delegation, if there is one, decides
 * whether the text names their org unit, their group or them personally. The [author] and [ending]
 * markers stay in the returned text unfilled.
 */
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Demands.Services.LanguageUtils;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Services.NoteStickers.Factories
{
    // + Передано в согласование
    // + Поступил документ на резолюцию
    // + Назначен исполнителем
    // + Назначен контролером
    public class RegisterDocumentNoteStickerFactory : NoteStickerFactory<RegisterDocumentCommand>
    {
        protected override string GetTextTemplate(NoteStickerSource<RegisterDocumentCommand> source)
        {
            // The null-conditional lets a missing profile history item fall through to the
            // delegation checks.
            if (source.ProfileHistoryItem?.Type == nameof(SendToApprovementDocumentCommand))
            {
                var profile = source.HistoryItem.Profile;
                var profileName = Language.Declension.LastNameWithInitials(profile.RealEmployee, DeclensionCase.Genitive);

                // True when any approvement slot started by this command is owned by the
                // receiver's appointment; then the sender's name, declined to genitive case,
                // replaces the [author] marker.
                var isApprovementSlot = source.Command.StartedApprovementSlots
                    .Any(x => x.Owner == source.Receiver.Appointment);

                return isApprovementSlot
                    ? $"Документ поступил на согласование от {profileName}"
                    : "[author] отправил[ending] документ на согласование";
            }

            var delegation = GetDelegation(source);
            if (delegation != null)
            {
                if (delegation.IsAssignedToOrgUnit() == true)
                    return "[author] зарегистрировал[ending] документ и назначил[ending] ваше подразделение ответственным.";
                if (delegation.IsAssignedToOrgGroup() == true)
                    return "[author] зарегистрировал[ending] документ и назначил[ending] вашу группу ответственной.";

                // The adjective agrees with the signer's gender: only Female picks the feminine
                // form, and any other value gets the masculine one.
                var lastPhraseToSigner = delegation.Signer.Employee.Gender == Gender.Female
                    ? "ответственной"
                    : "ответственным";
                return $"[author] зарегистрировал[ending] документ и назначил[ending] вас {lastPhraseToSigner}.";
            }

            return "[author] зарегистрировал[ending] документ.";
        }

        private ImplementationDelegation GetDelegation(NoteStickerSource<RegisterDocumentCommand> source)
        {
            // Searches only the implementation slots owned by the acting profile's appointment. It
            // keeps delegations that have no granter delegation and returns the first one whose
            // signer is the receiver, or null if there is none.
            return source.Command.StartedImplementationSlots
                .Where(x => x.Owner == source.HistoryItem.Profile.Appointment)
                .SelectMany(x => x.Delegations)
                .Where(x => x.GranterDelegation == null)
                .FirstOrDefault(x => x.Signer == source.Receiver.Appointment);
        }
    }
}

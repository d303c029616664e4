/*
 * Builds the note for a responsibility returned to work, and only slot members and control-seat
 * holders get it. The signer of the command's delegation gets a short text. Anyone else is told
 * who the work went back to, declined to dative case: the signer's surname and initials, or the
 * name of the org unit or group.
 */
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Services.LanguageUtils;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Services.NoteStickers.Factories
{
    // - Вернул на исполнение {Исполнитель|Подразделение|Группа}
    // - Вернул в работу
    public class ReturnToWorkResponsibilityDocumentNoteStickerFactory
        : NoteStickerFactory<ReturnToWorkResponsibilityDocumentCommand>
    {
        protected override bool CanCreate(NoteStickerSource<ReturnToWorkResponsibilityDocumentCommand> source)
        {
            return source.Command.Slot.HasMember(source.Receiver.Appointment)
                || source.Document.HasControlSeat(source.Receiver.Appointment, source.Command.Slot);
        }

        protected override string GetTextTemplate(NoteStickerSource<ReturnToWorkResponsibilityDocumentCommand> source)
        {
            // The signer is addressed directly, so the text names no target.
            if (source.Receiver.Appointment == source.Command.Delegation.Signer)
            {
                return "[author] вернул[ending] документ в работу.";
            }

            var phrase = default(string);
            // The three checks do not exclude each other; a later match overwrites the phrase, so
            // a group match wins over an org unit match, which wins over an appointment match.
            if (source.Command.Delegation.IsAssignedToAppointment())
            {
                phrase = Language.Declension.LastNameWithInitials(source.Command.Delegation.Signer.Employee,
                    DeclensionCase.Dative);
            }

            if (source.Command.Delegation.IsAssignedToOrgUnit())
            {
                phrase = Language.Declension.Phrase(source.Command.Delegation.SignerOrgUnit.Name,
                    DeclensionCase.Dative, false);
            }

            if (source.Command.Delegation.IsAssignedToOrgGroup())
            {
                phrase = Language.Declension.Phrase(source.Command.Delegation.SignerOrgGroup.Name,
                    DeclensionCase.Dative, false);
            }

            // Reached when none of the three assignment kinds matched or the declined value is
            // null; an InvalidOperationException is thrown instead of a text with no target.
            if (phrase == default)
            {
                throw new InvalidOperationException();
            }

            return $"[author] вернул[ending] документ в работу {phrase}.";
        }

        protected override string GetRemark(NoteStickerSource<ReturnToWorkResponsibilityDocumentCommand> source)
        {
            return source.Command.Comment;
        }
    }
}

/*
 * Builds the sticker for a change to a document's approval route. A receiver qualifies as a member
 * of a reset or started approval slot, or as the author of the change. The text then depends on
 * whether the receiver owns one of the started slots.
 */
using System;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services.LanguageUtils;
using Demands.Services.LanguageUtils.Declensions;
using System.Linq;
using Demands.Core;

namespace Demands.Services.NoteStickers.Factories
{
    public class EditApprovementDocumentNoteStickerFactory : NoteStickerFactory<EditApprovementDocumentCommand>
    {
        protected override Boolean CanCreate(NoteStickerSource<EditApprovementDocumentCommand> source)
        {
            var receiverAppointment = source.Receiver.Appointment;
            var command = source.Command;
            // Membership, not ownership, lets a receiver in here.
            return command.ResetApprovementSlots.Any(x => x.HasMember(receiverAppointment))
                   || command.StartedApprovementSlots.Any(x => x.HasMember(receiverAppointment))
                   || source.HistoryItem.Profile.Appointment == receiverAppointment;
        }

        protected override string GetTextTemplate(NoteStickerSource<EditApprovementDocumentCommand> source)
        {
            var profile = source.HistoryItem.Profile;

            var realizer = Language.Declension.LastNameWithInitials(profile.RealEmployee, DeclensionCase.Nominative);

            // This checks ownership, so a member of a started slot who is not its owner gets the
            // "changed approval" text. An owner is told that the document arrived from the
            // author's real employee, named in the nominative.
            if (!source.Command.StartedApprovementSlots.Any(x => x.Owner == source.Receiver.Appointment))
            {
                return $"[author] изменил[ending] согласование документа";
            }

            return $"Документ поступил на согласование от {realizer}";


        }
    }
}

using System;
using System.Linq;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Services.LanguageUtils;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Services.NoteStickers.Factories
{
    /// <summary>
    /// Notifies slot members and control seat holders when completion is marked, and verifiers
    /// whose checks start.
    /// </summary>
    public class ImplementDocumentNoteStickerFactory : NoteStickerFactory<ImplementDocumentCommand>
    {
        protected override Boolean CanCreate(NoteStickerSource<ImplementDocumentCommand> source)
        {
            return source.Command.Slot.HasMember(source.Receiver.Appointment) || source.Document.HasControlSeat(source.Receiver.Appointment, source.Command.Slot) || source.Command.StartedVerificationSlots.Any(x => x.Owner == source.Receiver.Appointment);
        }
        
        protected override bool CanCreateProfileHistoryText(NoteStickerSource<ImplementDocumentCommand> source)
        {
            // History text is written only for items recorded as this command type or as the
            // verification it started.
            return source.ProfileHistoryItem.Type is nameof(ImplementDocumentCommand) or ProfileHistoryItemType.StartVerificationCommand;
        }
        
        protected override String GetTextTemplate(NoteStickerSource<ImplementDocumentCommand> source)
        {
            // Owners of a newly started verification slot get the "arrived for review" text, which
            // names the signer when one is known.
            if (source.Command.StartedVerificationSlots.Any(x => x.Owner == source.Receiver.Appointment))
            {
                // Signature or signer may be missing, and then the name is left out.
                var realizer = source.Command.Slot.Signature?.Signer?.Employee;

                var realizerFIO = realizer != null
                    ? Language.Declension.LastNameWithInitials(realizer, DeclensionCase.Nominative)
                    : String.Empty;

                return !realizerFIO.IsNullOrWhiteSpace()
                    ? $"Документ поступил на проверку от {realizerFIO}"
                    : $"Документ поступил на проверку";
            }
            return ProcessTemplate("[0] поставил[e0] отметку об исполнении.", source);
        }

        /// <summary>
        /// The verifier is told that the task came to verification once, by the item of the
        /// verification it started; an item of the command itself tells him of the implementation.
        /// </summary>
        protected override string GetSimpleTextTemplate(NoteStickerSource<ImplementDocumentCommand> source, ProfileHistoryItem profileHistoryItem) =>
            profileHistoryItem.Type == ProfileHistoryItemType.StartVerificationCommand
                ? GetTextTemplate(source)
                : ProcessTemplate("[0] поставил[e0] отметку об исполнении.", source);

        protected override string GetRemark(NoteStickerSource<ImplementDocumentCommand> source)
        {
            return source.Command.Comment;
        }
    }
}

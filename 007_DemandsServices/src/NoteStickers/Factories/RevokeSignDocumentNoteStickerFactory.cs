/*
 * Notes the revoking of a sign delegation to the profile that ran the command and to every signer
 * of a revoked delegation. Profile history text is allowed for every source. The wording comes
 * from the reason of the earliest revoked delegation.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;

namespace Demands.Services.NoteStickers.Factories
{
    // + Отозван Отзыв на Подписание
    public class RevokeSignDocumentNoteStickerFactory : NoteStickerFactory<RevokeSignDocumentCommand>
    {
        protected override bool CanCreate(NoteStickerSource<RevokeSignDocumentCommand> source)
        {
            return source.HistoryItem.Profile.Appointment == source.Receiver.Appointment
                || source.Command.RevokedDelegations.Any(x => x.Signer == source.Receiver.Appointment);
        }

        protected override bool CanCreateProfileHistoryText(NoteStickerSource<RevokeSignDocumentCommand> source)
        {
            return true;
        }

        protected override string GetTextTemplate(NoteStickerSource<RevokeSignDocumentCommand> source)
        {
            // NOTE: определяем причину делегирования
            var delegationReason = source.Command.RevokedDelegations
                .MinBy(x => x.Date)
                ?.Reason ?? ApprovementDelegationReason.Regular;
            // MinBy picks the delegation with the earliest Date, and an empty list gives null, so
            // Regular is used. Regular and any reason other than the three listed fall to the
            // generic handover wording.
            var template = delegationReason switch
            {
                ApprovementDelegationReason.Delegate => "[author] отменил[ending] делегирование документа.",
                ApprovementDelegationReason.Escalation => "[author] отменил[ending] экскалирование документа.",
                ApprovementDelegationReason.Coordination => "[author] отменил[ending] координирование документа.",
                _ => "[author] отменил[ending] передачу рассмотрения документа."
            };

            return template;
        }
    }
}

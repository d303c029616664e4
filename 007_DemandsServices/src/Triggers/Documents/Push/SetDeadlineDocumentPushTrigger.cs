/*
 * When a deadline is set, notifies the people the deadline concerns. That is the signer side of an
 * implementation delegation if the command carries one, and otherwise the owners of the
 * implementation slot. A deadline note sticker factory builds the text for each receiver, and
 * external delivery is on.
 */
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;
using Demands.Services.NoteStickers.Factories;

namespace Demands.Services.Triggers.Documents.Push
{
    public class SetDeadlineDocumentPushTrigger : DocumentPushTrigger<SetDeadlineDocumentCommand>
    {
        protected override bool NotifyViaExternalServices => true;

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<SetDeadlineDocumentAction>();
        }

        protected override string GetNotificationText(SetDeadlineDocumentCommand args, Profile receiver)
        {
            var text = Service<SetDeadlineNoteStickerFactory>.GetInstance().CreateNoteSticker(args.Document, args.HistoryItem, receiver).Text;
            return text;
        }

        protected override List<Profile> GetReceiversProfiles(SetDeadlineDocumentCommand args)
        {
            var profiles = new List<Profile>();
            if (args.ImplementationDelegation != null)
            {
                // A set Signer takes precedence. When Signer is null the delegation's signer org
                // unit scope is used instead, so a delegation with only an org unit notifies that
                // unit's scope.
                var responsibleScopes = args.ImplementationDelegation.Signer is not null ? DocumentMembership.GetImplementationDelegationSignerScope(args.ImplementationDelegation) : DocumentMembership.GetImplementationDelegationSignerOrgUnitScope(args.ImplementationDelegation);
                profiles.AddRange(responsibleScopes);
            }
            else
            {
                // This branch runs only when ImplementationDelegation is null, so slot scopes and
                // delegation scopes never mix in one list.
                var slotScope = DocumentMembership.GetImplementationSlotOwnerScope(args.ImplementationSlot);
                profiles.AddRange(slotScope);
            }
            return profiles;
        }
    }
}

/*
 * Pushes to the responsibles of the approvement slot carried by the command when an
 * AcceptDocumentAction runs, with ExceptSelfPush turned off.
 */
using System.Collections.Generic;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class AcceptDocumentResponsiblePushTrigger : DocumentPushTrigger<AcceptDocumentCommand>
    {
        protected override bool ExceptSelfPush
        {
            get
            {
                return false;
            }
        }

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<AcceptDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(AcceptDocumentCommand args)
        {
            // Receivers come only from the command's Slot and not from the whole document, so
            // responsibles of other slots are not notified.
            return DocumentMembership.GetApprovementSlotResponsibleScope(args.Slot);
        }
    }
}

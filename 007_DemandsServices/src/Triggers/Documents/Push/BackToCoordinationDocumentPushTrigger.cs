/*
 * Pushes to the members of the command's empowerment slot when a BackToCoordinationDocumentAction
 * runs, with ExceptSelfPush set to false.
 */
using System.Collections.Generic;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class BackToCoordinationDocumentPushTrigger : DocumentPushTrigger<BackToCoordinationDocumentCommand>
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
            builder.Add<BackToCoordinationDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(BackToCoordinationDocumentCommand args)
        {
            // Only the command's Slot is used, so other empowerment slots of the same document are
            // not notified.
            return DocumentMembership.GetEmpowermentSlotMemberScope(args.Slot);
        }
    }
}

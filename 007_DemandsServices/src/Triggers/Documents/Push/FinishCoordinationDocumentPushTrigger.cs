/*
 * Pushes to the members of the command's empowerment slot when a FinishCoordinationDocumentAction
 * runs, with ExceptSelfPush set to false.
 */
using System.Collections.Generic;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class FinishCoordinationDocumentPushTrigger : DocumentPushTrigger<FinishCoordinationDocumentCommand>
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
            builder.Add<FinishCoordinationDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(FinishCoordinationDocumentCommand args)
        {
            // BackToCoordinationDocumentPushTrigger uses the same scope for
            // BackToCoordinationDocumentAction.
            return DocumentMembership.GetEmpowermentSlotMemberScope(args.Slot);
        }
    }
}

/*
 * Notifies the responsible scope of the approvement slot named in a reverted refuse-to-approve
 * command, and registers the same revert action as the control-scope trigger.
 */
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class RevertRefuseToApproveDocumentResponsiblePushTrigger : DocumentPushTrigger<RevertRefuseToApproveDocumentCommand>
    {
        /// <summary>
        /// Set to false here, while the control-scope trigger for this command does not override
        /// this flag.
        /// </summary>
        protected override bool ExceptSelfPush => false;

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<RevertRefuseToApproveDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(RevertRefuseToApproveDocumentCommand args)
        {
            return DocumentMembership.GetApprovementSlotResponsibleScope(args.Slot);
        }
    }
}

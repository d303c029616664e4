/*
 * Targets the responsible scope of the approvement slot carried by a reverted-rejection command,
 * and registers the reject-revert action.
 */
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class RevertRejectDocumentResponsiblePushTrigger : DocumentPushTrigger<RevertRejectDocumentCommand>
    {
        protected override bool ExceptSelfPush => false;

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<RevertRejectDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(RevertRejectDocumentCommand args)
        {
            // Receivers come from args.Slot, the slot the command refers to, rather than from the
            // whole document.
            return DocumentMembership.GetApprovementSlotResponsibleScope(args.Slot);
        }
    }
}

/*
 * Sends the send-to-approvement notification to the document's author scope and registers the
 * matching action, with ExceptSelfPush set to false.
 */
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class SendToApprovementDocumentAuthorPushTrigger : DocumentPushTrigger<SendToApprovementDocumentCommand>
    {
        protected override bool ExceptSelfPush => false;

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<SendToApprovementDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(SendToApprovementDocumentCommand args)
        {
            // Approvers are not included; only the author scope is returned.
            return DocumentMembership.GetDocumentAuthorScope(args.Document);
        }
    }
}

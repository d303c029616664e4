/*
 * On a reverted rejection of a document, returns the document's author scope as receivers, with a
 * fixed title and the external delivery flag. Subscribe ties the trigger to the reject-revert
 * action.
 */
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class RevertRejectDocumentAuthorPushTrigger : DocumentPushTrigger<RevertRejectDocumentCommand>
    {
        protected override string NotificationTitle => "Документ вернули к рассмотрению";
        protected override bool NotifyViaExternalServices => true;

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<RevertRejectDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(RevertRejectDocumentCommand args)
        {
            // Only the author scope is used; control and slot receivers come from separate
            // triggers on the same command.
            return DocumentMembership.GetDocumentAuthorScope(args.Document);
        }
    }
}

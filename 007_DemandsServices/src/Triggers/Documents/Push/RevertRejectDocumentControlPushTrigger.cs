/*
 * Sends the reverted-rejection notification to the document's control scope, with the same fixed
 * title and external delivery as the author trigger for this command.
 */
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class RevertRejectDocumentControlPushTrigger : DocumentPushTrigger<RevertRejectDocumentCommand>
    {
        protected override string NotificationTitle => "Документ вернули к рассмотрению";
        protected override bool NotifyViaExternalServices => true;

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<RevertRejectDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(RevertRejectDocumentCommand args)
        {
            // The scope depends only on args.Document, not on the slot the command also carries.
            return DocumentMembership.GetDocumentControlScope(args.Document);
        }
    }
}

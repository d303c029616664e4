/*
 * Builds the receiver list for a push notification raised when a refuse-to-approve decision on a
 * document is reverted, and sends it to the document's control scope. It registers the revert
 * action with the subscription builder and sets a fixed title and the external delivery flag.
 */
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class RevertRefuseToApproveDocumentControlPushTrigger : DocumentPushTrigger<RevertRefuseToApproveDocumentCommand>
    {
        protected override string NotificationTitle => "Документ вернули к рассмотрению";
        protected override bool NotifyViaExternalServices => true;

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<RevertRefuseToApproveDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(RevertRefuseToApproveDocumentCommand args)
        {
            return DocumentMembership.GetDocumentControlScope(args.Document);
        }
    }
}

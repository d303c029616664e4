/*
 * Pushes to the document's author supervisor-approvers scope when an ImplementDocumentAction runs,
 * with no title, text or external-delivery overrides.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class ImplementDocumentAuthorSupervisorApproversPushTrigger : DocumentPushTrigger<ImplementDocumentCommand>
    {
        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<ImplementDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(ImplementDocumentCommand args)
        {
            // ToList copies the scope into a new list to match the List return type.
            return DocumentMembership.GetDocumentAuthorSupervisorApproversScope(args.Document).ToList();
        }
    }
}

/*
 * Grants approval access when a document is sent or resent to approval. Both actions are
 * registered, so the same handling runs for either.
 */
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Access
{
    public class SendToApprovementDocumentAccessTrigger : DocumentAccessTrigger<SendToApprovementBaseDocumentCommand>
    {
        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<SendToApprovementDocumentAction>()
                .Add<ResendToApprovementDocumentAction>();
        }

        protected override async Task ExecuteAsync(SendToApprovementBaseDocumentCommand args)
        {
            // Only internal implementation-control entries count. Each gives its owner's employee
            // a ForReceiveApproval permission from the author's employee, so three internal
            // entries give three permissions, and no internal entries give an empty list with
            // nothing added.
            var slotPermissions = args.Document.ImplementationControl
                .Where(x => x.Source == ImplementationControlSource.Internal)
                .Select(x => GetAccessPermission(args.Document.AuthorProfile.Employee, x.Owner.Employee, DocumentAccessObjective.ForReceiveApproval))
                .ToList();

            slotPermissions.ForEach(x => TryAddAccessPermission(args.Document, x));
            await TryGrantAccessToReferences(args.Document, args.Document.AuthorProfile, slotPermissions.Select(x => x.ReceiverEmployee));
        }
    }
}

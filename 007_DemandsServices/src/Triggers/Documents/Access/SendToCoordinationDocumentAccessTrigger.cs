/*
 * Grants the coordinator access when a document is sent to coordination. One ForCoordination
 * permission from the sender's employee to the coordinator's employee is added to the document,
 * and the coordinator then gets access to references on the sender's behalf.
 */
using System.Threading.Tasks;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;

namespace Demands.Services.Triggers.Documents.Access
{
    public class SendToCoordinationDocumentAccessTrigger : DocumentAccessTrigger<SendToCoordinationDocumentCommand>
    {
        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
        }

        protected override async Task ExecuteAsync(SendToCoordinationDocumentCommand args)
        {
            var accessPermission = GetAccessPermission(args.Profile.Employee, args.Coordinator.Employee, DocumentAccessObjective.ForCoordination);
            TryAddAccessPermission(args.Document, accessPermission);
            await TryGrantAccessToReferences(args.Document, args.Profile, accessPermission.ReceiverEmployee);
        }
    }
}

/*
 * Grants access on signature escalation. The new delegation yields one permission, which is added
 * to the document, and its receiver then gets access to references as the command's profile.
 * CanExecute is not overridden, so the base rule decides.
 */
using System.Threading.Tasks;
using Demands.Core.Model.Commands.Documents;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Access
{
    public class EscalateSignDocumentAccessTrigger : DocumentAccessTrigger<EscalateSignDocumentCommand>
    {
        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<EscalateSignDocumentAction>();
        }

        protected override async Task ExecuteAsync(EscalateSignDocumentCommand args)
        {
            var accessPermission = GetAccessPermission(args.NewDelegation);
            TryAddAccessPermission(args.Document, accessPermission);
            await TryGrantAccessToReferences(args.Document, args.Profile, accessPermission.ReceiverEmployee);
        }
    }
}

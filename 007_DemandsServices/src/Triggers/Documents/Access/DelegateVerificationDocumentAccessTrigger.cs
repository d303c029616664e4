/*
 * Grants document access when verification is delegated. The new delegation becomes one
 * permission, which is added to the document, and its receiver then gets access to references as
 * the command's profile.
 */
using System.Threading.Tasks;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Access
{
    public class DelegateVerificationDocumentAccessTrigger : DocumentAccessTrigger<DelegateVerificationDocumentCommand>
    {
        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<DelegateVerificationDocumentAction>();
        }

        protected override bool CanExecute(DelegateVerificationDocumentCommand args, Document document)
        {
            // Casting to object makes this a plain reference check, so any overloaded equality on
            // the delegation type is bypassed.
            return (object)args.NewDelegation != null;
        }

        protected override async Task ExecuteAsync(DelegateVerificationDocumentCommand args)
        {
            var accessPermission = GetAccessPermission(args.NewDelegation);
            TryAddAccessPermission(args.Document, accessPermission);
            await TryGrantAccessToReferences(args.Document, args.Profile, accessPermission.ReceiverEmployee);
        }
    }
}

/*
 * Grants access when an implementation slot is edited. Every permission derived from the slot is
 * added to the document, and their receivers get access to references on behalf of the document's
 * author, not the command's profile.
 */
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Access
{
    public class EditImplementationSlotDocumentAccessTrigger : DocumentAccessTrigger<EditImplementationSlotDocumentCommand>
    {
        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<EditImplementationSlotDocumentAction>();
        }

        protected override bool CanExecute(EditImplementationSlotDocumentCommand args, Document document)
        {
            // Reports that the trigger may run only when the implementor changed.
            return args.ImplementorWasChanged;
        }

        protected override async Task ExecuteAsync(EditImplementationSlotDocumentCommand args)
        {
            var accessPermissions = GetAccessPermissions(args.Slot);
            accessPermissions.ForEach(x => TryAddAccessPermission(args.Document, x));
            await TryGrantAccessToReferences(args.Document, args.Document.AuthorProfile, accessPermissions.Select(x => x.ReceiverEmployee));
        }
    }
}

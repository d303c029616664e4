/*
 * Grants access when a slot is taken in work, acting for the document's author.
 */
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Access
{
    public class TakeInWorkDocumentAccessTrigger : DocumentAccessTrigger<TakeInWorkDocumentCommand>
    {
        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<TakeInWorkDocumentAction>();
        }

        protected override async Task ExecuteAsync(TakeInWorkDocumentCommand args)
        {
            // One slot can yield several permissions. All of them are added to the document, and
            // their receivers then get access to references as the document's author rather than
            // the command's profile.
            var accessPermissions = GetAccessPermissions(args.Slot);
            accessPermissions.ForEach(x => TryAddAccessPermission(args.Document, x));

            await TryGrantAccessToReferences(args.Document, args.Document.AuthorProfile, accessPermissions.Select(x => x.ReceiverEmployee));
        }
    }
}

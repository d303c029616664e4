/*
 * Grants approval access when implementation is set, acting on behalf of the document's author.
 */
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Access
{
    public class SetImplementationDocumentAccessTrigger : DocumentAccessTrigger<SetImplementationDocumentCommand>
    {
        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<SetImplementationDocumentAction>();
        }

        protected override async Task ExecuteAsync(SetImplementationDocumentCommand args)
        {
            // This walks the whole ImplementationControl collection, not only new entries, and
            // keeps the internal ones. Each owner's employee gets a ForReceiveApproval permission
            // granted by the author's employee. Entries seen on earlier calls are passed again, so
            // any repeats depend on how TryAddAccessPermission treats duplicates.
            var controllersAccessPermission = args.Document.ImplementationControl
                .Where(x => x.Source == ImplementationControlSource.Internal)
                .Select(x => GetAccessPermission(args.Document.AuthorProfile.Employee, x.Owner.Employee, DocumentAccessObjective.ForReceiveApproval)).ToList();
            controllersAccessPermission.ForEach(x => TryAddAccessPermission(args.Document, x));
            await TryGrantAccessToReferences(args.Document, args.Document.AuthorProfile, controllersAccessPermission.Select(x => x.ReceiverEmployee));
        }
    }
}

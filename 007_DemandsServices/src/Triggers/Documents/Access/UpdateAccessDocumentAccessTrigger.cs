/*
 * Gives the acting profile's own employee edit access to the document.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Access
{
    public class UpdateAccessDocumentAccessTrigger: DocumentAccessTrigger<UpdateAccessDocumentCommand>
    {
        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<UpdateAccessDocumentAction>();
        }

        /// <summary>
        /// Overrides the synchronous Execute rather than ExecuteAsync, so no reference access is
        /// granted. Granter and receiver are the same employee, and the permission goes onto
        /// args.Document, not the document parameter.
        /// </summary>
        protected override void Execute(UpdateAccessDocumentCommand args, Document document)
        {
            var accessPermission = GetAccessPermission(args.Profile.Employee, args.Profile.Employee, DocumentAccessObjective.ForEdit);
            TryAddAccessPermission(args.Document, accessPermission);
        }
    }
}

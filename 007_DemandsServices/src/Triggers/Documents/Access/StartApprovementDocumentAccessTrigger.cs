/*
 * Grants access to slots started for approval, acting on behalf of the document's author.
 */
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Services.Triggers.Documents.Access
{
    public class StartApprovementDocumentAccessTrigger : DocumentAccessTrigger<IStartApprovementCommand>
    {
        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<StartApprovementDocumentTrigger>();
        }

        protected override async Task ExecuteAsync(IStartApprovementCommand args)
        {
            // SelectMany flattens the permissions of every started slot. Two slots yielding two
            // and one permissions give a list of three, and all three are added and then used for
            // the reference grant.
            var accessPermissions = args.StartedApprovementSlots.SelectMany(GetAccessPermissions).ToList();
            accessPermissions.ForEach(x => TryAddAccessPermission(args.Document, x));

            await TryGrantAccessToReferences(args.Document, args.Document.AuthorProfile, accessPermissions.Select(x => x.ReceiverEmployee));
        }
    }
}

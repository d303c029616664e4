/*
 * Grants access to each slot added to preapprovement, one permission per slot, then gives all
 * their receivers access to references as the command's profile.
 */
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Access
{
    public class SendToPreapprovementDocumentAccessTrigger : DocumentAccessTrigger<SendToPreapprovementDocumentCommand>
    {
        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<SendToPreapprovementDocumentAction>();
        }

        protected override async Task ExecuteAsync(SendToPreapprovementDocumentCommand args)
        {
            // ToList is needed for ForEach and makes both steps use the same permission objects
            // instead of recomputing them.
            var accessPermissions = args.AddedPreapprovementSlots.Select(GetAccessPermission).ToList();
            accessPermissions.ForEach(x => TryAddAccessPermission(args.Document, x));
            await TryGrantAccessToReferences(args.Document, args.Profile, accessPermissions.Select(x => x.ReceiverEmployee));
        }
    }
}

/*
 * Grants access to newly set responsibles, acting as the command's profile.
 */
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Access
{
    public class SetResponsiblesDocumentAccessTrigger : DocumentAccessTrigger<SetResponsiblesDocumentCommand>
    {
        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<SetResponsiblesDocumentAction>();
        }

        protected override async Task ExecuteAsync(SetResponsiblesDocumentCommand args)
        {
            // Only delegations for which IsAssignedToAppointment returns true yield a permission,
            // and the rest are dropped. If none qualify, the list is empty, nothing is added, and
            // the grant call gets an empty sequence of receivers.
            var responsibleAccessPermissions = args.NewDelegations
                .Where(x => x.IsAssignedToAppointment())
                .Select(GetAccessPermission)
                .ToList();

            responsibleAccessPermissions.ForEach(x => TryAddAccessPermission(args.Document, x));
            await TryGrantAccessToReferences(args.Document, args.Profile, responsibleAccessPermissions.Select(x => x.ReceiverEmployee));
        }
    }
}

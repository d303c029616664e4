/*
 * Grants access to newly set controllers, acting as the command's profile.
 */
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Access
{
    public class SetControllersDocumentAccessTrigger : DocumentAccessTrigger<SetControllersDocumentCommand>
    {
        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<SetControllersDocumentAction>();
        }

        protected override async Task ExecuteAsync(SetControllersDocumentCommand args)
        {
            // Each new seat gives one ForReceiveApproval permission from the employee owning its
            // GranterSeat to the employee owning the seat itself. Only NewSeats are used, so seats
            // set earlier get no new permission here.
            var controllersAccessPermission = args.NewSeats.Select(x => GetAccessPermission(x.GranterSeat.Owner.Employee, x.Owner.Employee, DocumentAccessObjective.ForReceiveApproval)).ToList();
            controllersAccessPermission.ForEach(x => TryAddAccessPermission(args.Document, x));
            await TryGrantAccessToReferences(args.Document, args.Profile, controllersAccessPermission.Select(x => x.ReceiverEmployee));

        }
    }
}

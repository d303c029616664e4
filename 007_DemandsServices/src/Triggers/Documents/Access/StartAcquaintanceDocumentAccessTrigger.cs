/*
 * Grants access to the slots started for acquaintance. One permission per started slot is added to
 * the document, and all receivers then get access to references as the command's profile. It
 * registers StartAcquiantanceDocumentTrigger, a trigger type, with the builder rather than an
 * action.
 */
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Triggers.Documents.Access
{
    public class StartAcquaintanceDocumentAccessTrigger : DocumentAccessTrigger<IStartAcquiantanceCommand>
    {
        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<StartAcquiantanceDocumentTrigger>();
        }

        protected override async Task ExecuteAsync(IStartAcquiantanceCommand args)
        {
            var accessPermissions = args.StartedAcquaintanceSlots.Select(GetAccessPermission).ToList();
            accessPermissions.ForEach(x => TryAddAccessPermission(args.Document, x));
            await TryGrantAccessToReferences(args.Document, args.Profile, accessPermissions.Select(x => x.ReceiverEmployee));
        }
    }
}

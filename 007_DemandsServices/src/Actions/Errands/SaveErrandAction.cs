/*
 * Saving an errand reuses the registration checks. It takes the first RegisterErrandAction among
 * the errand type's actions, copies the save command's fields into a registration command and
 * awaits that action's validation.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Services.Actions.Documents;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Demands.Services.Actions.Errands
{
    public class SaveErrandAction : SaveDocumentAction<Errand>
    {
        protected override async Task ValidateAsync(Errand errand, SaveDocumentCommand args)
        {
            // First throws if the type has no RegisterErrandAction.
            var registerErrandAction = errand.Type.Actions.OfType<RegisterErrandAction>().First();
            var registerCommand = new RegisterDocumentCommand
            {
                Id = args.Id,
                Document = args.Document,
                HistoryItem = args.HistoryItem,
                Profile = args.Profile,
                CommandDelegation = args.CommandDelegation,
                StartedImplementationSlots = args.StartedImplementationSlots
            };
            await registerErrandAction.ValidateAsync(registerCommand);
        }
    }
}

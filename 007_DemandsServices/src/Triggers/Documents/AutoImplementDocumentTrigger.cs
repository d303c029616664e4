/*
 * Tries to implement a document automatically once a mark-as-ready or refuse-to-implement action
 * has run. It first tries the command's slot, acting for the slot owner or for the first ready
 * delegation that allows implementing and is assigned to an appointment. If neither yields an
 * implement command, it climbs the delegation chain and tries to mark the granter delegation as
 * ready. Each attempt asks the document service for the command blanks offered to a personal
 * profile and executes the single one that matches the slot or delegation, so success depends on
 * what the service offers that profile.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents;

public class AutoImplementDocumentTrigger : DocumentTrigger<IAutoImplementDocumentCommand>
{
    private readonly IDocumentService documentService;

    public AutoImplementDocumentTrigger(IDocumentService documentService)
    {
        this.documentService = documentService;
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<MarkAsReadyForImplementDocumentAction>();
        builder.Add<RefuseToImplementResponsibilityDocumentAction>();
    }

    protected override async Task ExecuteAsync(IAutoImplementDocumentCommand command)
    {
        if (await TryAutoImplement(command.Document, command.Slot))
        {
            return;
        }

        // Start from the delegation that granted the command's delegation; if that one is assigned
        // to an org unit or org group, move one more level up to its own granter. Only one level
        // is skipped, and a missing granter at either step ends the attempt.
        var delegation = command.Delegation.GranterDelegation;
        if (delegation is not null && (delegation.IsAssignedToOrgUnit() || delegation.IsAssignedToOrgGroup()))
        {
            delegation = delegation.GranterDelegation;
        }

        if (delegation is null)
        {
            return;
        }

        await TryAutoImplementResponsibility(command.Document, delegation);
    }

    private async Task<bool> TryAutoImplementResponsibility(Document document, ImplementationDelegation delegation)
    {
        if (delegation.IsReadyToAutoImplement())
        {
            var profile = Profile.CreatePersonal(delegation.Signer.Employee, delegation.Signer);
            // SingleOrDefault throws if the service returns more than one blank for the same
            // delegation; when none is returned the signer cannot mark it ready and the method
            // reports false.
            var command = documentService.GetCommandsBlanksFor<MarkAsReadyForImplementDocumentCommand>(document, profile).SingleOrDefault(x => x.Delegation == delegation);
            if (command is null)
            {
                return false;
            }

            await documentService.ExecuteCommand(command);
            return true;
        }

        return false;
    }

    private async Task<bool> TryAutoImplement(Document document, ImplementationSlot slot)
    {
        if (slot.IsReadyToAutoImplement())
        {
#pragma warning disable CS0618
            var profile = Profile.CreatePersonal(slot.Owner.Employee, slot.Owner);
#pragma warning restore CS0618
            return await TryImplement(document, profile, slot);
        }

        // Reached only when the owner is not ready; the implement command is still looked up for
        // the slot itself, just under the delegation signer's profile.
        var autoImplementDelegation = slot.Delegations
            .Where(x => x.AllowImplement)
            .Where(x => x.IsAssignedToAppointment())
            .Where(x => x.IsReadyToAutoImplement())
            .FirstOrDefault();

        if (autoImplementDelegation is not null)
        {
            var profile = Profile.CreatePersonal(autoImplementDelegation.Signer.Employee, autoImplementDelegation.Signer);
            return await TryImplement(document, profile, slot);
        }

        return false;
    }

    private async Task<bool> TryImplement(Document document, Profile profile, ImplementationSlot slot)
    {
        var command = documentService.GetCommandsBlanksFor<ImplementDocumentCommand>(document, profile).SingleOrDefault(x => x.Slot == slot);
        if (command is null)
        {
            return false;
        }

        await documentService.ExecuteCommand(command);
        return true;
    }
}

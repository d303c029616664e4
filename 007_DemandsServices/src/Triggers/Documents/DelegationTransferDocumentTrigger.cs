/*
 * When a receiver-approving slot is accepted, copies its approvement delegations onto the linked
 * implementation slot as implementation delegations. The copy replaces whatever delegations the
 * implementation had and forms a chain in which each new item's granter delegation is the item
 * before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Common;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Signatures;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents;

public class DelegationTransferDocumentTrigger : DocumentTrigger<AcceptDocumentCommand>
{
    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<AcceptDocumentAction>();
    }

    public override bool CanExecute(AcceptDocumentCommand args)
    {
        var slot = args.Slot;
        return slot.Purpose == "ReceiverApproving"
            && slot.Delegations.Any()
            && slot.GetImplementation() is not null
            && args.Document.Type.AllowImplementation;
    }

    protected override void Execute(AcceptDocumentCommand args)
    {
        var slot = args.Slot;
        var implementation = slot.GetImplementation();
        // Cleared before rebuilding, so running the trigger again yields the rebuilt chain rather
        // than duplicate entries.
        implementation.Delegations.Clear();
        var delegations = new List<ImplementationDelegation>();
        ImplementationDelegation? granterDelegation = null;
        // Delegations are walked oldest first, and the chain stops at the first one whose signer
        // is the implementation owner, already appears earlier in the chain, or already owns a
        // task-less implementation slot on the document. Example: signers A, B, A give only A then
        // B, and anything after the repeat is dropped too.
        foreach (var delegation in slot.Delegations.OrderBy(x => x.Date))
        {
            var item = CreateImplementationDelegation(delegation, implementation, granterDelegation);
            if (item.Signer == implementation.Owner)
            {
                break;
            }

            if (delegations.Any(x => x.Signer == item.Signer))
            {
                break;
            }

            if (slot.Document.Implementation.Any(s => s.Task is null && s.Owner == item.Signer))
            {
                break;
            }

            delegations.Add(item);
            granterDelegation = item;
        }

        implementation.Delegations.AddRange(delegations);
    }

    private ImplementationDelegation CreateImplementationDelegation(ApprovementDelegation delegation, ImplementationSlot slot, ImplementationDelegation? granterDelegation)
    {
        return new ImplementationDelegation
        {
            AllowImplement = true,
            Date = SystemTime.Now,
            StartDate = SystemTime.Now,
            Granter = delegation.Granter,
            GranterDelegation = granterDelegation,
            Signer = delegation.Signer,
            AllowDelegateOnBehalfOfGranter = delegation.AllowDelegateOnBehalfOfGranter,
            Slot = slot,
            ImplementationState = ImplementationState.Current,
        };
    }
}

/*
 * Checks two rule extensions on slots: how approvement moves from slot to slot and which state a
 * set of slots has, and when finishing one delegation implements the whole implementation slot.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Tests;

public class SlotRulesTests
{
    [Fact]
    public void Approvement_moves_by_order_then_by_workflow_and_its_state_follows_the_slots()
    {
        var document = new Document
        {
            Type = new DocumentType
            {
                ApprovementWorkflow = [ApprovementPurpose.InnerEmployeeApproving, ApprovementPurpose.InnerChiefApproving, ApprovementPurpose.Ratification]
            }
        };
        // Local helper that gives each slot its document and puts it into the document's
        // approvement list.
        ApprovementSlot Add(string purpose, int order)
        {
            var slot = new ApprovementSlot { Document = document, Purpose = purpose, Order = order };
            document.Approvement.Add(slot);
            return slot;
        }
        var first = Add(ApprovementPurpose.InnerEmployeeApproving, 1);
        var second = Add(ApprovementPurpose.InnerEmployeeApproving, 2);
        // first (Order 1) leads to second (Order 2) by order, and second leads to chief because
        // InnerChiefApproving comes next in the workflow, despite chief's lower Order.
        var chief = Add(ApprovementPurpose.InnerChiefApproving, 0);
        var ratifier = Add(ApprovementPurpose.Ratification, 0);

        Assert.Equal([second], first.GetNextSlots());
        Assert.Equal([chief], second.GetNextSlots());
        Assert.Equal([ratifier], chief.GetNextSlots());
        Assert.Empty(ratifier.GetNextSlots());
        // GetAllNextSlots follows that chain to its end.
        Assert.Equal([second, chief, ratifier], first.GetAllNextSlots());

        Assert.Equal(ApprovementState.NotStarted, document.Approvement.GetState());
        first.ApprovementState = ApprovementState.Approved;
        second.ApprovementState = ApprovementState.Started;
        // One started slot makes the whole approvement Started, a refused one makes it Refused,
        // and with every slot approved it is Approved.
        Assert.Equal(ApprovementState.Started, document.Approvement.GetState());
        second.ApprovementState = ApprovementState.Refused;
        Assert.Equal(ApprovementState.Refused, document.Approvement.GetState());
        document.Approvement.ForEach(x => x.ApprovementState = ApprovementState.Approved);
        Assert.Equal(ApprovementState.Approved, document.Approvement.GetState());
    }

    [Fact]
    public void Delegation_chain_implements_the_slot_only_when_every_granter_auto_implements_and_siblings_are_done()
    {
        var slot = new ImplementationSlot { AutoImplement = true, Owner = new Appointment() };
        var date = new DateTime(2024, 3, 1);
        // root is the granter delegation of both child and sibling, and it alone carries
        // AutoImplement.
        var root = new ImplementationDelegation { Slot = slot, Granter = slot.Owner, Date = date, AutoImplement = true };
        var child = new ImplementationDelegation { Slot = slot, Granter = slot.Owner, Date = date, GranterDelegation = root, ImplementationState = ImplementationState.Started };
        var sibling = new ImplementationDelegation { Slot = slot, Granter = slot.Owner, Date = date, GranterDelegation = root, ImplementationState = ImplementationState.Started };
        slot.Delegations.AddRange([root, child, sibling]);

        // Finishing child implements the slot once sibling is implemented, and stops doing so when
        // root no longer auto-implements.
        Assert.False(child.ImplementLeadsToSlotImplementation());
        sibling.ImplementationState = ImplementationState.Implemented;
        Assert.True(child.ImplementLeadsToSlotImplementation());
        root.AutoImplement = false;
        Assert.False(child.ImplementLeadsToSlotImplementation());
    }
}

using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Tests;

public class DocumentWorkflowRulesTests
{
    [Fact]
    public void Slot_lists_by_state_take_only_the_open_slots()
    {
        var document = new Document();
        var onApproval = document.AddInnerEmployeeApprovementSlot(new Appointment(), 1);
        onApproval.ApprovementState = ApprovementState.Started;
        document.AddInnerEmployeeApprovementSlot(new Appointment(), 2).ApprovementState = ApprovementState.Approved;
        document.AddOuterApprovementSlot(new Appointment(), 1);

        var receiver = document.AddReceiverApprovementSlot(new Appointment(), 1);
        var started = document.AddImplementationSlot(receiver);
        started.ImplementationState = ImplementationState.Started;
        var pending = document.AddImplementationSlot(receiver);
        pending.ImplementationState = ImplementationState.Pending;
        document.AddImplementationSlot(receiver).ImplementationState = ImplementationState.Implemented;

        Assert.Equal([onApproval], document.StartedApprovement());
        Assert.Equal([started], document.StartedImplementation());
        Assert.Equal([pending], document.PendingImplementation());
        Assert.Equal([started, pending], document.PendingAndStartedImplementation());
    }

    [Fact]
    public void Single_steps_are_replaced_and_inner_approvers_are_employees_then_chief()
    {
        var document = new Document();
        var employee = document.AddInnerEmployeeApprovementSlot(new Appointment(), 1);
        document.SetInnerChiefApprovementSlot(new Appointment());
        var chief = document.SetInnerChiefApprovementSlot(new Appointment());
        var receiver = new Appointment();
        document.AddReceiverApprovementSlot(receiver, 1);

        Assert.Same(chief, document.GetInnerChiefApprovementSlot());
        Assert.Equal([employee, chief], document.GetInnerApprovementSlots());
        Assert.Equal([receiver], document.GetReceivers());
    }

    [Fact]
    public void Removing_a_control_seat_removes_the_seats_granted_from_it()
    {
        var document = new Document();
        var task = document.AddImplementationTask("Подготовить ответ");
        var slot = document.AddImplementationSlotIgnoringPurpose(new DocumentImplementor { Appointment = new Appointment(), Task = task });
        var author = new Appointment();
        var controller = new Appointment();
        var authorSeat = document.AddImplementationControlSeat(author, task);
        var granted = document.AddDelegatedImplementationControlSeat(controller, authorSeat);
        var regranted = document.AddDelegatedImplementationControlSeat(new Appointment(), granted);
        var other = document.AddSelfAssignedImplementationControlSeat(new Appointment(), task);

        Assert.True(document.HasControlSeat(controller, slot));
        Assert.Equal([granted, regranted], document.RemoveImplementationControl(granted));
        Assert.Equal([authorSeat, other], document.ImplementationControl);
        Assert.False(document.HasControlSeat(controller, slot));
    }

    [Fact]
    public void A_document_is_corrected_by_whoever_saved_an_edit_draft()
    {
        var document = new Document();
        var editor = new Profile(ProfileType.Personal, new Employee(), new Appointment());
        var other = new Profile(ProfileType.Personal, new Employee(), new Appointment());
        Assert.False(document.IsCorrected());

        document.CommandDrafts.Add(new SetImplementationDocumentCommand { Profile = editor });
        Assert.False(document.IsCorrected());

        var draft = new EditDocumentCommand { Profile = editor };
        document.CommandDrafts.Add(draft);
        Assert.True(document.IsCorrected());
        Assert.True(document.IsCorrectedBy(editor));
        Assert.False(document.IsCorrectedBy(other));
        Assert.Equal([draft], document.GetCommandDrafts<EditDocumentCommand>(editor));
    }

    [Fact]
    public void References_are_replaced_and_the_request_stays()
    {
        var document = new Document { Request = new DocumentInfo() };
        var first = new DocumentInfo();
        var second = new DocumentInfo();
        document.SetReferences([first, second, first]);
        document.SetReferences([second, new DocumentInfo { Id = document.Id }]);

        Assert.Equal([second], document.GetReferences());
        Assert.NotNull(document.Request);
    }
}

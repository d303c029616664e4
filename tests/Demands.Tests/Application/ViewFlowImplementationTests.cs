/*
 * Runs a memo through everything after approvement: implementation, verification, responsibles,
 * control, acquaintance, deadline postponement, reverts of the chief's approval steps, access and
 * links between documents. Approved and WithAddedTask build on Sent from the base class by
 * chaining offered commands. Each test then continues through Offered, so a step fails as soon as
 * its command is not offered to that user. Most assertions read the stored Document that Offered
 * returns; others check what Details offers to a user or leaves out. The collection attribute
 * places these tests in the same xUnit collection as the history tests, so tests from the two
 * classes never run in parallel.
 */
using Demands.Application.View;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Signatures;
using Demands.Application.View.DTO.User;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Infrastructure;
using Demands.Request;
using Demands.Services;
using Demands.Services.OrgStructure;
using Demands.Services.Profiles;
using Demands.Services.Types.Factories;
using Demands.Tests.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;

namespace Demands.Tests.Application;

/// <summary>
/// A memo past its approvement driven as the host drives it: each step one operation of its own with
/// the acting user signed in, each command taken as the document's details offer it to that user and
/// run through DocumentRequestViewService. The people are those of example/orgstructure.json: Смирнов
/// writes to Петрова through his chief Кузнецова; Сидоров works under Петрова.
/// </summary>
[Collection("Service locator")]
public class ViewFlowImplementationTests : ViewFlow
{
    /// <summary>
    /// Reads the employee from the organization view's DomainLoginEmployeeMap by login, straight
    /// from the host and outside any operation.
    /// </summary>
    private Employee Employee(string login) => _host.Get<DemandsOrganizationView>().DomainLoginEmployeeMap[login];

    /// <summary>
    /// The memo sent and accepted by Кузнецова and Петрова.
    /// </summary>
    private async Task<Guid> Approved(params Guid[] receivers)
    {
        // With no receivers given, Sent falls back to a single default receiver. Passing several
        // receivers gives each of them an approvement slot.
        var id = await Sent(receivers);
        await Offered<AcceptDocumentCommandViewDTO>("kuznetsova", id);
        // Only the chief and the default receiver accept here. Any other receiver passed in stays
        // on approvement, and the early take-in test checks exactly that.
        await Offered<AcceptDocumentCommandViewDTO>("petrova", id);
        return id;
    }

    /// <summary>
    /// Single throws when the owner has no implementation slot or more than one, so a wrong slot
    /// fails here and not at a later assertion. Owner is taken to be set.
    /// </summary>
    private static ImplementationSlot SlotOf(Document document, Guid owner) => document.Implementation.Single(x => x.Owner!.Id == owner);

    /// <summary>
    /// Approved, Петрова has set Сидоров responsible under her, and Смирнов has added Иванов's task
    /// «Акт сверки», controlled and checked by Кузнецова, after Петрова's work.
    /// </summary>
    private async Task<Guid> WithAddedTask()
    {
        var id = await Approved();
        // Makes exactly one delegation on the receiver's slot, which later tests reach with
        // Delegations.Single(). The deadline belongs to that delegation.
        await Offered<SetResponsiblesDocumentCommandViewDTO>("petrova", id, x => x.Responsibles.Add(new() { Appointment = A(Sidorov), Deadline = new DateTime(2027, 1, 15) }));
        // The author, not the receiver, adds the task. Its implementor gets a slot of his own, and
        // the chief is both its verifier and its only controller. That is why she is the one
        // offered verify, return, revoke and set-controllers later.
        await Offered<AddImplementationDocumentCommandViewDTO>("smirnov", id, x => x.ImplementationTasks =
            [new() { Title = "Акт сверки", Text = "Подписать акт сверки", Deadline = new DateTime(2027, 1, 20), Verifier = A(Kuznetsova), Controllers = [A(Kuznetsova)], Implementors = [new() { Appointment = A(Ivanov) }] }]);
        return id;
    }

    [Fact]
    public async Task The_receiver_and_the_added_implementor_implement_and_the_delegated_verifier_verifies()
    {
        var id = await WithAddedTask();
        // The comment typed into the command ends up on the slot's signature, as the later tuple
        // assertion reads back for the added implementor.
        var document = await Offered<ImplementDocumentCommandViewDTO>("petrova", id, x => x.Comment = "Сверка проведена");
        Assert.Equal(ImplementationState.Implemented, SlotOf(document, Petrova).ImplementationState);
        // The added task runs after the receiver's work, so its slot is Started only once her slot
        // is implemented.
        Assert.Equal(ImplementationState.Started, SlotOf(document, Ivanov).ImplementationState);

        await Offered<ImplementDocumentCommandViewDTO>("ivanov", id, x => x.Comment = "Акт подписан");
        // Delegating verification moves the verify command to the author. Without this step,
        // Offered<VerifyDocumentCommandViewDTO> for "smirnov" would throw, because it only
        // searches his own offered commands.
        await Offered<DelegateVerificationDocumentCommandViewDTO>("kuznetsova", id, x => x.Responsible = A(Smirnov));
        document = await Offered<VerifyDocumentCommandViewDTO>("smirnov", id, x => x.Comment = "Принято");

        var ivanov = SlotOf(document, Ivanov);
        // A tuple compares the task title, the slot state and the signature comment in a single
        // assertion.
        Assert.Equal(("Акт сверки", ImplementationState.Implemented, "Акт подписан"), (ivanov.Task!.Title, ivanov.ImplementationState, ivanov.Signature!.Comment));
        // Assert.Single also fails on a second verification slot. Only the added task has a
        // verifier, so exactly one exists.
        Assert.Equal(VerificationState.Verified, Assert.Single(document.Verification).VerificationState);
        // The subordinate's delegation is Implemented although he never ran a command, so
        // implementing the receiver's slot carried her delegation along with it.
        Assert.Equal((Sidorov, ImplementationState.Implemented), (SlotOf(document, Petrova).Delegations.Single().Signer!.Id, SlotOf(document, Petrova).Delegations.Single().ImplementationState));
        // Once her slot is implemented, the receiver is no longer offered implement.
        Assert.Empty((await Details("petrova", id)).Commands.OfType<ImplementDocumentCommandViewDTO>());
    }

    [Fact]
    public async Task The_details_show_the_delegated_verification_and_the_receivers_delegation_to_her_unit()
    {
        var id = await WithAddedTask();
        // Adds a second responsible: her whole org unit, taken from her main appointment. This
        // gives a delegation with no signer next to the one for the subordinate.
        await Offered<SetResponsiblesDocumentCommandViewDTO>("petrova", id, x => x.Responsibles.Add(new() { OrgUnit = new() { Id = Employee("petrova").MainAppointment.OrgUnit.Id } }));
        await Offered<ImplementDocumentCommandViewDTO>("petrova", id);
        await Offered<ImplementDocumentCommandViewDTO>("ivanov", id);
        await Offered<DelegateVerificationDocumentCommandViewDTO>("kuznetsova", id, x => x.Responsible = A(Smirnov));

        // Cast assumes every implementation entry in the details is an ImplementationSlotViewDTO;
        // any other type would throw here.
        var slots = (await Details("kuznetsova", id)).Implementation.Cast<ImplementationSlotViewDTO>().ToList();
        // The delegated verification shows on the implementor's slot view, inside its
        // VerificationSlot, not on the receiver's slot.
        Assert.Equal(Smirnov, slots.Single(x => x.Owner.Id == Ivanov).VerificationSlot.Delegations.Single().Signer.Id);
        // The unit delegation is picked out as the one whose Signer is null. Its unit name comes
        // from the example org structure.
        Assert.Equal("Бухгалтерия", slots.Single(x => x.Owner.Id == Petrova).Delegations.Single(x => x.Signer == null).SignerOrgUnit.Name);
    }

    [Fact]
    public async Task A_task_sent_without_text_leaves_the_details_readable()
    {
        var id = await Approved();
        // Text is left out; the task still has a title, a deadline and an implementor.
        await Offered<AddImplementationDocumentCommandViewDTO>("smirnov", id, x => x.ImplementationTasks =
            [new() { Title = "Акт сверки", Deadline = new DateTime(2027, 1, 20), Implementors = [new() { Appointment = A(Ivanov) }] }]);

        var task = Assert.Single((await Details("ivanov", id)).ImplementationTasks);
        // The details still build, with Text read back as null and the title unchanged.
        Assert.Equal(("Акт сверки", null), (task.Title, task.Text));
    }

    [Fact]
    public async Task The_receiver_takes_her_work_back_and_refuses_it_and_the_verifier_revokes_the_added_slot()
    {
        var id = await WithAddedTask();
        await Offered<ImplementDocumentCommandViewDTO>("petrova", id);

        // Taking implemented work back returns her slot to Started.
        var document = await Offered<BackToWorkDocumentCommandViewDTO>("petrova", id);
        Assert.Equal(ImplementationState.Started, SlotOf(document, Petrova).ImplementationState);
        // Refusing straight from Started is allowed and sets her slot to Refused.
        document = await Offered<RefuseToImplementDocumentCommandViewDTO>("petrova", id, x => x.Comment = "Не в моей компетенции");
        Assert.Equal(ImplementationState.Refused, SlotOf(document, Petrova).ImplementationState);

        // Only the verifier of a started slot revokes it; the implementor is offered nothing then.
        Assert.Empty((await Details("smirnov", id)).Commands.OfType<RevokeImplementationSlotDocumentCommandViewDTO>());
        // The chief revokes as verifier of the added slot, which puts it back to NotStarted.
        document = await Offered<RevokeImplementationSlotDocumentCommandViewDTO>("kuznetsova", id);
        Assert.Equal(ImplementationState.NotStarted, SlotOf(document, Ivanov).ImplementationState);
        // A NotStarted slot offers its implementor no implement command.
        Assert.Empty((await Details("ivanov", id)).Commands.OfType<ImplementDocumentCommandViewDTO>());
    }

    [Fact]
    public async Task Work_taken_back_and_implemented_again_comes_to_the_verifier_again()
    {
        var id = await WithAddedTask();
        await Offered<ImplementDocumentCommandViewDTO>("petrova", id);
        await Offered<ImplementDocumentCommandViewDTO>("ivanov", id);
        // The implementor takes back his own implemented work before anyone verifies it, then
        // implements again with a new comment.
        await Offered<BackToWorkDocumentCommandViewDTO>("ivanov", id);
        await Offered<ImplementDocumentCommandViewDTO>("ivanov", id, x => x.Comment = "Акт подписан заново");

        // The note sticker follows the latest implementation and names the implementor in short
        // form.
        Assert.Equal("Документ поступил на проверку от Иванов И.И.", (await Details("kuznetsova", id)).NoteSticker.Text);
        var document = await Offered<VerifyDocumentCommandViewDTO>("kuznetsova", id);
        // Single shows that the repeated implementation added no second verification slot.
        Assert.Equal(VerificationState.Verified, Assert.Single(document.Verification).VerificationState);
    }

    [Fact]
    public async Task Work_returned_by_the_verifier_and_implemented_again_comes_to_her_again()
    {
        var id = await WithAddedTask();
        await Offered<ImplementDocumentCommandViewDTO>("petrova", id);
        await Offered<ImplementDocumentCommandViewDTO>("ivanov", id);
        // Returning work sets the slot to Working, a state distinct from Started, and carries the
        // verifier's comment.
        var document = await Offered<ReturnToWorkDocumentCommandViewDTO>("kuznetsova", id, x => x.Comment = "Нет подписи поставщика");
        Assert.Equal(ImplementationState.Working, SlotOf(document, Ivanov).ImplementationState);

        // The implementor's note names the verifier who returned the work.
        Assert.Equal("Кузнецова Е.В. вернула документ вам на исполнение.", (await Details("ivanov", id)).NoteSticker.Text);
        await Offered<ImplementDocumentCommandViewDTO>("ivanov", id, x => x.Comment = "Подпись получена");
        var details = await Details("kuznetsova", id);
        Assert.Equal("Документ поступил на проверку от Иванов И.И.", details.NoteSticker.Text);
        // Exactly one verify command is offered after the work is returned and implemented again,
        // so the verifier gets no duplicate offer.
        Assert.Single(details.Commands.OfType<VerifyDocumentCommandViewDTO>());
    }

    [Fact]
    public async Task The_only_receiver_takes_her_refusal_back_and_the_memo_is_in_work_again()
    {
        var id = await Approved();
        // With a single receiver, her slot decides the whole memo. The document state goes
        // RefusedToImplement, then Implementing, then Implemented.
        Assert.Equal(DocumentState.RefusedToImplement, (await Offered<RefuseToImplementDocumentCommandViewDTO>("petrova", id, x => x.Comment = "Не моё")).State);
        Assert.Equal(DocumentState.Implementing, (await Offered<BackToWorkDocumentCommandViewDTO>("petrova", id)).State);
        Assert.Equal(DocumentState.Implemented, (await Offered<ImplementDocumentCommandViewDTO>("petrova", id, x => x.Comment = "Сделано")).State);
    }

    [Fact]
    public async Task The_receiver_takes_the_memo_in_work_early_and_her_responsible_takes_his_part_marks_it_ready_and_refuses_it()
    {
        // Two receivers are given, and Approved accepts only for the first, so the second stays on
        // approvement.
        var id = await Approved(Petrova, Ivanov);
        // Taking the memo in work early starts her slot while the other receiver's approvement is
        // still pending, as the tuple checks.
        var document = await Offered<TakeInWorkDocumentCommandViewDTO>("petrova", id);
        Assert.Equal((ImplementationState.Started, ApprovementState.OnApprovement), (SlotOf(document, Petrova).ImplementationState, document.Approvement.Single(x => x.Owner!.Id == Ivanov).ApprovementState));

        await Offered<SetResponsiblesDocumentCommandViewDTO>("petrova", id, x => x.Responsibles.Add(new() { Appointment = A(Sidorov), Deadline = new DateTime(2027, 1, 15) }));
        // The responsible takes in work his delegation, not the receiver's slot.
        document = await Offered<TakeInWorkResponsibilityDocumentCommandViewDTO>("sidorov", id);
        Assert.Equal(ImplementationState.Started, SlotOf(document, Petrova).Delegations.Single().ImplementationState);
        // A responsible who may not implement marks his part ready; his granter returns it to him.
        Assert.Empty((await Details("sidorov", id)).Commands.OfType<ImplementDocumentCommandViewDTO>());
        document = await Offered<MarkAsReadyForImplementDocumentCommandViewDTO>("sidorov", id, x => x.Comment = "Сверка с поставщиками проведена");
        // IsReadyForImplement turns true after marking and false again once the granter returns
        // the part. The delegation's state itself is not checked here.
        Assert.True(SlotOf(document, Petrova).Delegations.Single().IsReadyForImplement());
        document = await Offered<ReturnToWorkResponsibilityDocumentCommandViewDTO>("petrova", id, x => x.Comment = "Нет акта с ООО «Лютик»");
        Assert.False(SlotOf(document, Petrova).Delegations.Single().IsReadyForImplement());

        // After being returned, the responsible may still refuse, which sets his delegation, not
        // her slot, to Refused.
        document = await Offered<RefuseToImplementResponsibilityDocumentCommandViewDTO>("sidorov", id, x => x.Comment = "Акты у другого бухгалтера");
        Assert.Equal(ImplementationState.Refused, SlotOf(document, Petrova).Delegations.Single().ImplementationState);
    }

    [Fact]
    public async Task The_responsible_takes_his_part_of_the_memo_in_work()
    {
        var id = await Approved();
        await Offered<SetResponsiblesDocumentCommandViewDTO>("petrova", id, x => x.Responsibles.Add(new() { Appointment = A(Sidorov), Deadline = new DateTime(2027, 1, 15) }));
        var document = await Offered<TakeInWorkResponsibilityDocumentCommandViewDTO>("sidorov", id);
        // The responsible taking his part in work also moves the document to Implementing.
        Assert.Equal((DocumentState.Implementing, ImplementationState.Started), (document.State, SlotOf(document, Petrova).Delegations.Single().ImplementationState));
        // The stored command reads back Сидоров's appointment itself.
        Assert.Equal(Employee("sidorov").Id, (await Stored(id)).History.Select(x => x.Command).OfType<SetResponsiblesDocumentCommand>().Single().Responsibles.Single().Appointment.Employee?.Id);
    }

    [Fact]
    public async Task A_receiver_added_on_approval_implements_once_the_memo_is_approved()
    {
        var id = await Sent();
        await Offered<AcceptDocumentCommandViewDTO>("kuznetsova", id);
        // The receiver adds another receiver while her own approvement is still pending. He must
        // then accept before he is offered implement.
        await Offered<AddReceiversDocumentCommandViewDTO>("petrova", id, x => x.Receivers = [A(Ivanov)]);
        await Offered<AcceptDocumentCommandViewDTO>("petrova", id);
        await Offered<AcceptDocumentCommandViewDTO>("ivanov", id);
        // The added receiver implements a slot of his own, separate from hers.
        var document = await Offered<ImplementDocumentCommandViewDTO>("ivanov", id, x => x.Comment = "Сделано");
        Assert.Equal(ImplementationState.Implemented, SlotOf(document, Ivanov).ImplementationState);
    }

    [Fact]
    public async Task The_chief_follows_the_memo_and_the_task_controller_hands_her_control_to_a_subordinate()
    {
        var id = await WithAddedTask();
        // The added implementor puts himself under control, which lands in Control, a list
        // separate from ImplementationControl.
        var document = await Offered<AddToControlDocumentCommandViewDTO>("ivanov", id);
        Assert.Contains(document.Control, x => x.Supervisor!.Id == Ivanov);
        // One who controls nothing removes nothing.
        document = await Offered<RemoveFromControlDocumentCommandViewDTO>("smirnov", id);
        Assert.Contains(document.Control, x => x.Supervisor!.Id == Ivanov);
        document = await Offered<RemoveFromControlDocumentCommandViewDTO>("ivanov", id);
        Assert.DoesNotContain(document.Control, x => x.Supervisor!.Id == Ivanov);

        // Control is handed on only once the controlled task is in work.
        Assert.Empty((await Details("kuznetsova", id)).Commands.OfType<SetControllersDocumentCommandViewDTO>());
        // Implementing the receiver's slot starts the controlled task, and only then is set
        // controllers offered to the chief.
        await Offered<ImplementDocumentCommandViewDTO>("petrova", id);
        document = await Offered<SetControllersDocumentCommandViewDTO>("kuznetsova", id, x => x.Controllers = [new() { Appointment = A(Smirnov) }]);
        var seat = document.ImplementationControl.Single(x => x.Owner!.Id == Smirnov);
        // The new controller's seat points back to the chief's seat as its granter and to the
        // controlled task.
        Assert.Equal((Kuznetsova, "Акт сверки"), (seat.GranterSeat!.Owner!.Id, seat.ImplementationTask!.Title));
        // As with responsibles, the stored command resolves the given appointment to its employee.
        Assert.Equal(Employee("smirnov").Id, (await Stored(id)).History.Select(x => x.Command).OfType<SetControllersDocumentCommand>().Single().Controllers.Single().Appointment.Employee?.Id);

        document = await Offered<UnsetOneselfControllerDocumentCommandViewDTO>("smirnov", id);
        // Unsetting himself removes only his own seat, so the chief's seat remains as the only
        // one.
        Assert.Equal([Kuznetsova], document.ImplementationControl.Select(x => x.Owner!.Id));
    }

    [Fact]
    public async Task The_receiver_sends_the_memo_to_acquaintance_and_revokes_one_listener_while_the_other_acquaints()
    {
        var id = await Approved();
        var document = await Offered<SendToAcquaintanceDocumentCommandViewDTO>("petrova", id, x => (x.AcquaintanceAppointments, x.Comment) = ([A(Ivanov), A(Sidorov)], "Для сведения"));
        // Both listeners start Pending and carry the sender's comment.
        Assert.All(document.Acquaintance, x => Assert.Equal((AcquaintanceState.Pending, "Для сведения"), (x.AcquaintanceState, x.Comment)));
        // Only a listener acquaints, and edits his comment only once he has acquainted.
        Assert.Empty((await Details("petrova", id)).Commands.OfType<AcquaintanceWithDocumentCommandViewDTO>());
        Assert.Empty((await Details("ivanov", id)).Commands.OfType<EditAcquaintanceCommentDocumentCommandViewDTO>());

        await Offered<AcquaintanceWithDocumentCommandViewDTO>("ivanov", id, x => x.Comment = "Ознакомлен");
        await Offered<EditAcquaintanceCommentDocumentCommandViewDTO>("ivanov", id, x => x.Comment = "Ознакомлен, замечаний нет");
        // Only the listener who has not acquainted is revoked; Single below shows the acquainted
        // one stays.
        await Offered<RevokeAcquaintanceDocumentCommandViewDTO>("petrova", id, x => x.AcquaintanceAppointments = [A(Sidorov)]);
        // The author edits the acquaintance distribution list, a list separate from Acquaintance.
        document = await Offered<EditAcquaintanceDistributionCommandViewDTO>("smirnov", id, x => x.AcquaintanceDistribution.Appointments = [A(Kuznetsova)]);

        var ivanov = Assert.Single(document.Acquaintance);
        // The edited comment replaces the one given when acquainting, on the same signature.
        Assert.Equal((Ivanov, AcquaintanceState.Acquainted, "Ознакомлен, замечаний нет"), (ivanov.Owner!.Id, ivanov.AcquaintanceState, ivanov.Signature!.Comment));
        Assert.Equal([Kuznetsova], document.AcquaintanceDistribution.Appointments.Select(x => x.Id));
    }

    [Fact]
    public async Task The_responsible_asks_to_postpone_his_deadline_and_his_granter_rejects_accepts_and_sets_it()
    {
        var id = await Approved();
        await Offered<SetResponsiblesDocumentCommandViewDTO>("petrova", id, x => x.Responsibles.Add(new() { Appointment = A(Sidorov), Deadline = new DateTime(2027, 1, 15) }));
        // The request names a later date than the deadline set on the delegation.
        await Offered<RequestDeadlinePostponementDocumentCommandViewDTO>("sidorov", id, x => (x.NewDeadline, x.Comment) = (new DateTime(2027, 2, 1), "Нужны акты поставщиков"));
        // Only the one the postponement is proposed to decides on it.
        Assert.Empty((await Details("sidorov", id)).Commands.OfType<AcceptDeadlinePostponementDocumentCommandViewDTO>());
        // The memo has one implementation slot with one delegation, so two Single calls reach the
        // responsible's delegation.
        var delegation = (await Offered<RejectDeadlinePostponementDocumentCommandViewDTO>("petrova", id, x => x.Comment = "Срок не переносится")).Implementation.Single().Delegations.Single();
        // Rejection records its state on the postponement and keeps the original deadline.
        Assert.Equal((DeadlinePostponementState.Rejected, new DateTime(2027, 1, 15)), (delegation.DeadlinePostponement!.State, delegation.Deadline));

        // A second request is allowed after the first one was rejected.
        await Offered<RequestDeadlinePostponementDocumentCommandViewDTO>("sidorov", id, x => (x.NewDeadline, x.Comment) = (new DateTime(2027, 2, 1), "Акты получены не все"));
        delegation = (await Offered<AcceptDeadlinePostponementDocumentCommandViewDTO>("petrova", id)).Implementation.Single().Delegations.Single();
        // Accepting copies the requested date into the delegation's deadline.
        Assert.Equal((DeadlinePostponementState.Accepted, new DateTime(2027, 2, 1)), (delegation.DeadlinePostponement!.State, delegation.Deadline));

        // The granter can also set a deadline directly, without any request.
        delegation = (await Offered<SetDeadlineDocumentCommandViewDTO>("petrova", id, x => x.NewDeadline = new DateTime(2027, 3, 1))).Implementation.Single().Delegations.Single();
        Assert.Equal(new DateTime(2027, 3, 1), delegation.Deadline);
    }

    [Fact]
    public async Task The_chief_reverts_her_acceptance_rejection_refusal_and_edit_and_keeps_scratches_while_approving()
    {
        var id = await Sent();
        await Offered<AcceptDocumentCommandViewDTO>("kuznetsova", id);
        // Reverting her acceptance puts her slot back on approvement, and only then is reject
        // offered.
        await Offered<RevertAcceptDocumentCommandViewDTO>("kuznetsova", id);
        await Offered<RejectDocumentCommandViewDTO>("kuznetsova", id, x => x.Comment = "Нет основания");
        // The chief's rejection rejects the whole document.
        Assert.Equal(DocumentState.Rejected, (await Stored(id)).State);
        await Offered<RevertRejectDocumentCommandViewDTO>("kuznetsova", id);
        await Offered<RefuseToApproveDocumentCommandViewDTO>("kuznetsova", id, x => x.Comment = "Не в моей компетенции");
        var document = await Offered<RevertRefuseToApproveDocumentCommandViewDTO>("kuznetsova", id);
        var kuznetsova = document.Approvement.Single(x => x.Owner!.Id == Kuznetsova);
        // After the three reverts her slot holds no signature and the document is on approvement
        // again.
        Assert.Equal((DocumentState.OnApprovement, null), (document.State, kuznetsova.Signature));

        var edit = (await Details("kuznetsova", id)).Commands.OfType<EditDocumentCommandViewDTO>().Single();
        edit.Title = "О сверке расчётов за ноябрь";
        // SaveCommandDraftAsync stores the edited command as a draft without running it.
        await Operation("kuznetsova", async (scope, _) => await scope.GetRequiredService<DocumentRequestViewService>().SaveCommandDraftAsync(edit));
        Assert.Single((await Stored(id)).CommandDrafts);
        document = await Offered<RevertEditDocumentCommandViewDTO>("kuznetsova", id);
        // After the revert, the title is still the one NewDemand wrote and no draft is left.
        Assert.Equal(("О сверке расчётов", 0), (document.Title, document.CommandDrafts.Count));

        var scratch = Guid.NewGuid();
        document = await Offered<SetScratchListDocumentCommandViewDTO>("kuznetsova", id, x => (x.ListId, x.Scratches) = (Guid.NewGuid(), [new() { Id = scratch }]));
        // The scratch list is found by its author's employee id, and its single scratch keeps the
        // id that was sent.
        Assert.Equal(scratch, document.Scratches.Single(x => x.Author.Id == Employee("kuznetsova").Id).Scratches.Single().Id);
    }

    [Fact]
    public async Task The_chiefs_saved_edit_is_gone_once_she_runs_it()
    {
        var id = await Sent();
        var edit = (await Details("kuznetsova", id)).Commands.OfType<EditDocumentCommandViewDTO>().Single();
        edit.Title = "О сверке расчётов за ноябрь";
        await Operation("kuznetsova", async (scope, _) => await scope.GetRequiredService<DocumentRequestViewService>().SaveCommandDraftAsync(edit));
        // The command runs unfilled yet carries the saved title, so the details offer the saved
        // draft. Running it removes the draft.
        var document = await Offered<EditDocumentCommandViewDTO>("kuznetsova", id);
        Assert.Equal(("О сверке расчётов за ноябрь", 0), (document.Title, document.CommandDrafts.Count));
    }

    [Fact]
    public async Task The_author_opens_his_memo_to_a_colleague_then_revokes_and_deletes_it()
    {
        var id = await Approved();
        var volkova = Employee("volkova");
        // EditableAccessors opens the memo to an employee outside its people, and the access entry
        // is marked AddedByUser.
        var document = await Offered<UpdateAccessDocumentCommandViewDTO>("smirnov", id, x => x.EditableAccessors = [new() { Id = volkova.Id }]);
        Assert.Contains(document.AccessList, x => x.ReceiverEmployee == volkova && x.Objective == DocumentAccessObjective.AddedByUser);

        Assert.Equal(DocumentState.Revoked, (await Offered<RevokeDocumentCommandViewDTO>("smirnov", id, x => x.Comment = "Отпала необходимость")).State);
        Assert.Equal(DocumentState.Deleted, (await Offered<DeleteDocumentCommandViewDTO>("smirnov", id)).State);
        // Once the memo is deleted, its own author's details request throws
        // DocumentNotFoundException.
        await Assert.ThrowsAsync<DocumentNotFoundException>(() => Details("smirnov", id));
    }

    [Fact]
    public async Task One_without_access_to_a_memo_is_refused_a_command_on_it()
    {
        var id = Guid.NewGuid();
        // The receiver writes a memo of her own without the author among its people, so he has no
        // access to it.
        await Run("petrova", new EditDocumentCommandViewDTO
        {
            DocumentId = id, DocumentTypeId = DemandType, DocumentType = new() { Id = DemandType },
            Title = "Отчёт бухгалтерии", Text = "Квартальный отчёт.", Receivers = [new() { Appointment = A(Ivanov), Order = 1 }]
        });
        await Assert.ThrowsAsync<LackPermissionException>(() => Run("smirnov", new UpdateAccessDocumentCommandViewDTO { DocumentId = id, DocumentTypeId = DemandType, EditableAccessors = [new() { Id = Employee("smirnov").Id }] }));
        // Stored reads through IDocumentService, not the view service, so it returns the memo even
        // though the author lacks access. The access list stays empty.
        Assert.Empty((await Stored(id)).AccessList);
    }

    [Fact]
    public async Task The_receiver_in_work_links_an_answer_and_the_chief_links_his_errand_to_the_request()
    {
        var request = await Approved(Petrova, Ivanov);
        await Offered<TakeInWorkDocumentCommandViewDTO>("petrova", request);
        // A second, unsent memo serves as the answer.
        var answer = await NewDemand();

        await Offered<SetAnswerDocumentCommandViewDTO>("petrova", request, x => x.Answer = new() { Id = answer });
        // The link is read from the answer's side: its Request points back to the request memo.
        Assert.Equal(request, (await Stored(answer)).Request!.Id);

        var errand = Guid.NewGuid();
        // An errand is a different document type, written by the second receiver with the first
        // receiver as its receiver.
        await Run("ivanov", new EditDocumentCommandViewDTO
        {
            DocumentId = errand, DocumentTypeId = ErrandTypeFactory.DocumentTypeId, DocumentType = new() { Id = ErrandTypeFactory.DocumentTypeId },
            Title = "Провести сверку", Text = "Сверить расчёты по запросу.", Receivers = [new() { Appointment = A(Petrova), Order = 1 }]
        });
        // The errand's type id is passed because Details otherwise queries with the demand type.
        await Offered<SetRequestDocumentCommandViewDTO>("ivanov", errand, x => x.Request = new() { Id = request }, ErrandTypeFactory.DocumentTypeId);
        Assert.Equal(request, (await Stored(errand)).Request!.Id);
    }
}

/*
 * Exercises the workflow commands beyond the main memo road and the side effects their triggers
 * produce. These include errands, announcements, sign delegation and escalation, preapprovement,
 * added and verified implementation, control, acquaintance revocation, postponement, reverts,
 * access, scratches, deletion and linking. Documents are built the same way as in
 * DocumentWorkflowTests. This host, however, adds a Recorder scheduler, so the jobs handed over at
 * the end of each operation collect in a list that the last test inspects. Execute throws a
 * message naming the command, whether the type lists it, and the state, so a missing blank can be
 * told apart from a closed one.
 */
using Demands.Core;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.Jobs;
using Demands.Services.Jobs.Push;
using Demands.Services.Types;
using Demands.Services.Types.Factories;
using Demands.Tests.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Engine;

/// <summary>
/// The workflow jobs past the memo's main road (see DocumentWorkflowTests), driven through the
/// composition root's document service: errands and announcements, the approvers' moves, the
/// implementation's extras, control, acquaintance, deadlines, reverts, linking, and the triggers
/// each command sets off. People of example/orgstructure.json.
/// </summary>
[Collection("Service locator")]
public class WorkflowJobsTests : IDisposable
{
    private static readonly Guid Ivanov = new("40000000-0000-0000-0000-000000000001");
    private static readonly Guid Petrova = new("40000000-0000-0000-0000-000000000002");
    private static readonly Guid Sidorov = new("40000000-0000-0000-0000-000000000003");
    private static readonly Guid Kuznetsova = new("40000000-0000-0000-0000-000000000004");
    private static readonly Guid Smirnov = new("40000000-0000-0000-0000-000000000006");

    /// <summary>
    /// Filled by Recorder. Field initialisers run before the constructor body, so the list already
    /// exists when the constructor hands it to the registration.
    /// </summary>
    private readonly List<Job> _scheduled = [];
    private readonly ServicesHost _host;

    /// <summary>
    /// Registered after the composition root's own services. Where a single IJobScheduler is
    /// resolved, this last registration wins; where all are enumerated, it is one of them.
    /// </summary>
    public WorkflowJobsTests() =>
        _host = DocumentWorkflowTests.Host(services => services.AddSingleton<IJobScheduler>(new Recorder(_scheduled)));

    /// <summary>
    /// Keeps the jobs handed to the schedulers at the end of each operation.
    /// </summary>
    private sealed class Recorder(List<Job> scheduled) : IJobScheduler
    {
        /// <summary>
        /// Claims every job it is offered.
        /// </summary>
        public bool CanSchedule(Job job) => true;

        public Task Schedule(IEnumerable<Job> jobs)
        {
            // Appends rather than replaces, so the jobs of every operation in a test accumulate in
            // order.
            scheduled.AddRange(jobs);
            return Task.CompletedTask;
        }
    }

    private IDocumentService Documents => _host.Get<IDocumentService>();

    public void Dispose() => _host.Dispose();

    private Profile Personal(Guid appointmentId) =>
        Profile.CreatePersonal(_host.Get<IAppointmentService>().Get(appointmentId));

    /// <summary>
    /// Shortcut for the appointment of a personal profile, used to fill command fields.
    /// </summary>
    private Appointment Appointment(Guid appointmentId) => Personal(appointmentId).Appointment;

    private async Task<Document> Execute<TCommand>(Document document, Guid appointmentId, Action<TCommand>? fill = null)
        where TCommand : IDocumentCommand
    {
        // The message reports the command name, whether the type's action list for the Demands
        // application holds this command for the profile at all, and the document state.
        var command = Documents.GetCommandsBlanksFor<TCommand>(document, Personal(appointmentId)).FirstOrDefault()
            ?? throw new InvalidOperationException($"{typeof(TCommand).Name}: in list {document.Type.GetActionsFor(document, Personal(appointmentId), WellKnownApplication.Demands).Any(x => x.CommandType == typeof(TCommand))}, state {document.State}");
        fill?.Invoke(command);
        await Documents.ExecuteCommand(command);
        return await Documents.GetDocument(document.Id);
    }

    /// <summary>
    /// Same creation path as NewDemand in DocumentWorkflowTests, but for any document type and
    /// author.
    /// </summary>
    private async Task<Document> Create(Guid typeId, Guid authorId, Action<CreateDocumentCommand> fill)
    {
        var author = Personal(authorId);
        var type = _host.Get<IDocumentTypeProvider>().GetType(typeId);
        var document = await Documents.CreateNewDocument(type, author, Guid.NewGuid());
        var create = (CreateDocumentCommand)type.CreateAction.CreateBlanks(document, author).Single();
        create.Title = "О сверке расчётов";
        create.Text = "Прошу провести сверку расчётов с поставщиками за ноябрь.";
        // The fill delegate runs after title and text are set, so it may override them and sets
        // the type-specific fields.
        fill(create);
        await Documents.ExecuteCommand(create);
        return await Documents.GetDocument(document.Id);
    }

    /// <summary>
    /// Same default as in DocumentWorkflowTests: no receivers means Petrova alone, and every
    /// receiver gets Order 1.
    /// </summary>
    private Task<Document> NewDemand(params Guid[] receivers) =>
        Create(DemandTypeFactory.DocumentTypeId, Smirnov, x => x.Receivers =
            (receivers.Length == 0 ? [Petrova] : receivers).Select(r => new DocumentApprover { Appointment = Appointment(r), Order = 1 }).ToList());

    /// <summary>
    /// Receivers pass straight through, so Sent(Petrova, Ivanov) sends to both and Sent() to
    /// Petrova only.
    /// </summary>
    private async Task<Document> Sent(params Guid[] receivers) =>
        await Execute<SendToApprovementDocumentCommand>(await NewDemand(receivers), Smirnov);

    private async Task<Document> Approved()
    {
        var document = await Execute<AcceptDocumentCommand>(await Sent(), Kuznetsova);
        return await Execute<AcceptDocumentCommand>(document, Petrova);
    }

    private static ApprovementSlot SlotOf(Document document, Guid appointmentId) =>
        document.Approvement.Single(x => x.Owner.Id == appointmentId);

    private ImplementationSlot Implementing(Document document, Guid appointmentId) =>
        document.Implementation.Single(x => x.Owner.Id == appointmentId);

    /// <summary>
    /// Every task gets the same fixed deadline, which the postponement test compares against. The
    /// task text is the title with a suffix appended.
    /// </summary>
    private DocumentImplementor Implementor(Guid appointmentId, string title, Guid? verifier = null) => new()
    {
        Appointment = Appointment(appointmentId),
        Deadline = new DateTime(2027, 2, 1),
        Task = new ImplementationTask { Title = title, Text = title + " в срок" },
        Verifier = verifier == null ? null! : Appointment(verifier.Value)
    };

    /// <summary>
    /// Errands are authored by Kuznetsova and created with nothing filled; the tests set
    /// implementors later through an edit.
    /// </summary>
    private Task<Document> Errand() =>
        Create(ErrandTypeFactory.DocumentTypeId, Kuznetsova, x => { });

    [Fact]
    public async Task An_errand_and_an_announcement_are_registered_and_sent()
    {
        var errand = await Execute<EditDocumentCommand>(await Errand(), Kuznetsova, x => x.Implementors = [Implementor(Smirnov, "Подготовить договор")]);
        // Registering numbers the errand and starts an implementation slot for each implementor.
        errand = await Execute<RegisterDocumentCommand>(errand, Kuznetsova);
        Assert.NotEqual(DocumentNumber.Draft, errand.Number);
        Assert.Single(errand.Implementation, x => x.Owner.Id == Smirnov);

        var announcement = await Create(MulticastAnnouncementTypeFactory.DocumentTypeId, Smirnov,
            x => x.Receivers = [new DocumentApprover { Appointment = Appointment(Petrova), Order = 1 }]);
        // An announcement goes through the same send-to-approvement command as a demand.
        announcement = await Execute<SendToApprovementDocumentCommand>(announcement, Smirnov);
        Assert.Equal(DocumentState.OnApprovement, announcement.State);
    }

    [Fact]
    public async Task Approvers_delegate_give_back_escalate_and_revoke_the_sign_and_the_route_is_edited()
    {
        // Delegating records Smirnov on Kuznetsova's slot, so the author now signs for the first
        // approver.
        var document = await Execute<DelegateSignDocumentCommand>(await Sent(), Kuznetsova, x => x.Signer = Appointment(Smirnov));
        Assert.Single(SlotOf(document, Kuznetsova).Delegations, x => x.Signer.Id == Smirnov);

        // The delegate gives the sign back; Kuznetsova then delegates again, revokes that
        // delegation herself and escalates to Ivanov.
        document = await Execute<GiveBackSignDocumentCommand>(document, Smirnov, x => x.Comment = "Не моя компетенция");
        document = await Execute<DelegateSignDocumentCommand>(document, Kuznetsova, x => x.Signer = Appointment(Smirnov));
        document = await Execute<RevokeSignDocumentCommand>(document, Kuznetsova);
        document = await Execute<EscalateSignDocumentCommand>(document, Kuznetsova, x => x.Signer = Appointment(Ivanov));
        Assert.IsType<EscalateSignDocumentCommand>(document.History.Last().Command);

        // The author edits the route while it is on approvement, adding Ivanov with the last
        // purpose the command allows and a late order.
        document = await Execute<EditApprovementDocumentCommand>(document, Smirnov,
            x => x.Approvers.Add(new DocumentApprover { Appointment = Appointment(Ivanov), Purpose = x.EditablePurposes.Last(), Order = 9 }));
        Assert.Contains(document.Approvement, x => x.Owner.Id == Ivanov);
    }

    [Fact]
    public async Task An_approver_sends_to_preapprovement_and_the_preapprover_preapproves()
    {
        // Preapprovers sit under Kuznetsova's approvement slot rather than joining the route
        // itself.
        var document = await Execute<SendToPreapprovementDocumentCommand>(await Sent(), Kuznetsova,
            x => x.Preapprovers = [new SendToPreapprovementDocumentCommand.Preapprover { Appointment = Appointment(Smirnov) }]);
        var slot = Assert.Single(SlotOf(document, Kuznetsova).Preapprovement);

        document = await Execute<PreapproveDocumentCommand>(document, Smirnov, x => x.Comment = "Согласен");

        // The preapprover's signature is stored on that nested slot.
        Assert.NotNull(Assert.Single(SlotOf(document, Kuznetsova).Preapprovement).Signature);
    }

    /// <summary>
    /// An errand of Кузнецова to Смирнов, with the tasks added to it, registered: every slot starts.
    /// </summary>
    private async Task<Document> Registered(params DocumentImplementor[] added)
    {
        var errand = await Execute<EditDocumentCommand>(await Errand(), Kuznetsova, x => x.Implementors = [Implementor(Smirnov, "Подготовить договор")]);
        // The add command runs only when extra implementors are given. It comes before
        // registration, and registering starts every slot.
        if (added.Length > 0)
        {
            errand = await Execute<AddImplementationDocumentCommand>(errand, Kuznetsova, x => x.Implementors = added.ToList());
        }

        return await Execute<RegisterDocumentCommand>(errand, Kuznetsova);
    }

    [Fact]
    public async Task Added_implementation_is_verified_sent_back_refused_and_revoked()
    {
        var document = await Registered(Implementor(Sidorov, "Свести акты", Kuznetsova), Implementor(Ivanov, "Подписать акты"), Implementor(Petrova, "Принять акты", Kuznetsova));
        // Slots keep the order they were added in: the edit's implementor first, then the added
        // ones as listed.
        Assert.Equal([Smirnov, Sidorov, Ivanov, Petrova], document.Implementation.Select(x => x.Owner.Id));

        // Sidorov's task names Kuznetsova as verifier, so implementing it opens a verification
        // slot, which Kuznetsova then hands to Smirnov.
        document = await Execute<ImplementDocumentCommand>(document, Sidorov, x => x.Comment = "Сведено");
        // The verification slot is read inside the delegate from the document returned by the
        // previous step.
        document = await Execute<DelegateVerificationDocumentCommand>(document, Kuznetsova, x => (x.Slot, x.Responsible) = (document.Verification.First(), Appointment(Smirnov)));
        document = await Execute<VerifyDocumentCommand>(document, Smirnov, x => x.Comment = "Проверено");
        Assert.Equal(VerificationState.Verified, document.Verification.First().VerificationState);

        document = await Execute<ImplementDocumentCommand>(document, Ivanov, x => x.Comment = "Подписано");
        // Ivanov, whose task has no verifier, sends his own completed task back to work.
        document = await Execute<BackToWorkDocumentCommand>(document, Ivanov, x => x.Comment = "Не все акты");
        Assert.NotEqual(ImplementationState.Completed, Implementing(document, Ivanov).ImplementationState);
        // Kuznetsova revokes Petrova's task slot, which puts it back to NotStarted.
        document = await Execute<RevokeImplementationSlotDocumentCommand>(document, Kuznetsova, x => x.Slot = Implementing(document, Petrova));
        Assert.Equal(ImplementationState.NotStarted, Implementing(document, Petrova).ImplementationState);

        // Refusal is checked on a separate approved demand, where Petrova is the implementer.
        var demand = await Execute<RefuseToImplementDocumentCommand>(await Approved(), Petrova, x => x.Comment = "Не по профилю");
        Assert.Equal(ImplementationState.Refused, Implementing(demand, Petrova).ImplementationState);
    }

    [Fact]
    public async Task The_author_takes_the_demand_in_control_and_a_task_controller_sets_another()
    {
        // The author takes the demand in control and then removes it; only the adding is asserted.
        var document = await Execute<AddToControlDocumentCommand>(await Approved(), Smirnov);
        Assert.NotEmpty(document.Control);

        document = await Execute<RemoveFromControlDocumentCommand>(document, Smirnov);

        var controlled = Implementor(Sidorov, "Свести акты");
        // Petrova is made a controller of the task before registration, which puts her in a
        // position to set another controller on the registered errand.
        controlled.Controllers.Add(Appointment(Petrova));
        var errand = await Execute<SetControllersDocumentCommand>(await Registered(controlled), Petrova,
            x => x.Controllers = [new SetControllersDocumentCommand.Controller { Appointment = Appointment(Ivanov) }]);
        Assert.Contains(errand.ImplementationControl, x => x.Owner.Id == Ivanov);
    }

    [Fact]
    public async Task The_acquaintance_is_revoked()
    {
        var document = await Execute<SendToAcquaintanceDocumentCommand>(await Approved(), Petrova,
            x => x.AcquaintanceAppointments = [Appointment(Ivanov)]);
        // The revoke names the same appointments as the send.
        document = await Execute<RevokeAcquaintanceDocumentCommand>(document, Petrova, x => x.AcquaintanceAppointments = [Appointment(Ivanov)]);

        // Only the absence of a Pending slot for Ivanov is asserted, so the slot may either go
        // away or change state.
        Assert.DoesNotContain(document.Acquaintance, x => x.Owner.Id == Ivanov && x.AcquaintanceState == AcquaintanceState.Pending);
    }

    [Fact]
    public async Task A_postponement_is_requested_rejected_and_accepted()
    {
        // No extra tasks, so Smirnov's one task carries the helper's fixed deadline.
        var document = await Registered();
        var later = new DateTime(2027, 3, 1);
        document = await Execute<RequestDeadlinePostponementDocumentCommand>(document, Smirnov, x => (x.NewDeadline, x.Comment) = (later, "Нет актов"));
        document = await Execute<RejectDeadlinePostponementDocumentCommand>(document, Kuznetsova, x => x.Comment = "Срок прежний");
        // A rejected request leaves the deadline as the helper set it.
        Assert.Equal(new DateTime(2027, 2, 1), Implementing(document, Smirnov).Deadline);

        // A new request is allowed after a rejection.
        document = await Execute<RequestDeadlinePostponementDocumentCommand>(document, Smirnov, x => (x.NewDeadline, x.Comment) = (later, "Нет актов"));
        document = await Execute<AcceptDeadlinePostponementDocumentCommand>(document, Kuznetsova);
        Assert.Equal(later, Implementing(document, Smirnov).Deadline);
    }

    [Fact]
    public async Task Reverts_access_scratches_and_deletion()
    {
        var document = await Execute<RejectDocumentCommand>(await Sent(), Kuznetsova, x => x.Comment = "Нет основания");
        // Reverting the rejection puts the document back on approvement.
        document = await Execute<RevertRejectDocumentCommand>(document, Kuznetsova);
        Assert.Equal(DocumentState.OnApprovement, document.State);
        document = await Execute<AcceptDocumentCommand>(document, Kuznetsova);
        document = await Execute<RevertAcceptDocumentCommand>(document, Kuznetsova);
        // Reverting the accept clears Kuznetsova's signature.
        Assert.Null(SlotOf(document, Kuznetsova).Signature);

        // Access is given to an employee fetched through IEmployeeService, not to an appointment.
        document = await Execute<UpdateAccessDocumentCommand>(document, Smirnov, x => x.Accessors = [_host.Get<IEmployeeService>().GetEmployee(new Guid("30000000-0000-0000-0000-000000000060"))]);

        // A second demand to two receivers, taken in work by Petrova while Ivanov still approves,
        // as in DocumentWorkflowTests. Ivanov then sets a scratch list.
        var started = await Execute<AcceptDocumentCommand>(await Sent(Petrova, Ivanov), Kuznetsova);
        started = await Execute<TakeInWorkDocumentCommand>(await Execute<AcceptDocumentCommand>(started, Petrova), Petrova);
        started = await Execute<SetScratchListDocumentCommand>(started, Ivanov, x => x.Scratches = [new SetScratchListDocumentCommand.Scratch { Id = Guid.NewGuid() }]);
        Assert.NotEmpty(started.Scratches);

        var draft = await Execute<EditDocumentCommand>(await NewDemand(), Smirnov, x => x.Title = "Другая тема");
        await Execute<DeleteDocumentCommand>(draft, Smirnov);
        // GetBypassCache reads past the service's cache, and the deleted draft is still returned
        // with state Deleted.
        Assert.Equal(DocumentState.Deleted, (await Documents.GetBypassCache(draft.Id))!.State);
    }

    [Fact]
    public async Task A_registered_errand_is_linked_to_its_request()
    {
        var request = await Approved();
        var errand = await Execute<EditDocumentCommand>(await Errand(), Kuznetsova, x => x.Implementors = [Implementor(Smirnov, "Подготовить ответ")]);

        // The errand is linked while still a draft; the linked request is an approved demand.
        errand = await Execute<SetRequestDocumentCommand>(errand, Kuznetsova, x => x.Request = request);

        Assert.Equal(request.Id, errand.Request!.Id);
    }

    [Fact]
    public async Task An_accept_grants_access_and_pushes_history_counters_and_notifications_to_the_author()
    {
        // The author's real employee is the receiver against whom history, counters and
        // notifications are checked.
        var author = Personal(Smirnov).RealEmployee;

        var document = await Execute<AcceptDocumentCommand>(await Sent(), Kuznetsova);

        // The accept gives Petrova's employee access as her approvement slot starts.
        Assert.Contains(document.AccessList, x => x.ReceiverEmployee.Id == Personal(Petrova).Employee.Id);
        // The author's profile history holds exactly one entry for this document.
        var history = Assert.Single(await _host.Get<IProfileHistoryDataService>().Search(author.Id, true), x => x.DocumentId == document.Id);
        Assert.Equal(1, await _host.Get<IProfileHistoryDataService>().CountOfUnread(author.Id));
        // The recorded jobs span the whole test, including creation and sending, and the accept's
        // notification to the author is found among them.
        Assert.Contains(_scheduled.OfType<DocumentChangedNotificationJob>(), x => x.ReceiverProfile.RealEmployee.Id == author.Id && x.Document.Id == document.Id);
    }
}

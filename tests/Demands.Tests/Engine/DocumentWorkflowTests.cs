/*
 * Drives memos from creation through approvement, implementation, acquaintance, revocation and
 * transactions, and asserts both on the document the service returns and on what the data service
 * holds afterwards. Documents are built through helpers that chain in a fixed order. NewDemand
 * executes the create command, Sent adds the send to approvement, and Approved adds two accepts,
 * so each helper assumes the earlier steps succeeded. Execute asks for a blank the given
 * appointment may run, lets the test fill it, executes it and reloads the document, so every
 * assertion sees the state after the command's triggers ran. The refusal tests build commands by
 * hand so that ExecuteCommand's own checks are tested, not only the blank lists.
 */
using Demands.Core;
using Demands.Core.Data.DTO;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Types;
using Demands.Services.Types.Factories;
using Demands.Tests.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Engine;

/// <summary>
/// A memo (Demand) driven by the composition root's document service through the real actions and
/// triggers, on the in-memory storage: the document of the operation carries every step, and what
/// each save stored is read back from the storage. The people are those of example/orgstructure.json:
/// the lawyer Смирнов writes to the chief accountant Петрова, through his chief Кузнецова.
/// </summary>
[Collection("Service locator")]
public class DocumentWorkflowTests : IDisposable
{
    /// <summary>
    /// Appointment ids looked up through IAppointmentService in Personal. WorkflowJobsTests repeats
    /// the same values, so both classes depend on the same sample organisation data.
    /// </summary>
    private static readonly Guid Ivanov = new("40000000-0000-0000-0000-000000000001");
    private static readonly Guid Petrova = new("40000000-0000-0000-0000-000000000002");
    private static readonly Guid Sidorov = new("40000000-0000-0000-0000-000000000003");
    private static readonly Guid Kuznetsova = new("40000000-0000-0000-0000-000000000004");
    private static readonly Guid Smirnov = new("40000000-0000-0000-0000-000000000006");

    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own host, which Dispose
    /// releases.
    /// </summary>
    private readonly ServicesHost _host = Host();

    /// <summary>
    /// The composition root as the host starts it, with the test's own registrations after it.
    /// </summary>
    internal static ServicesHost Host(Action<IServiceCollection>? configure = null) => new(configure);

    /// <summary>
    /// Resolved from the host on every access rather than kept in a field; every helper goes
    /// through this property.
    /// </summary>
    private IDocumentService Documents => _host.Get<IDocumentService>();

    public void Dispose() => _host.Dispose();

    /// <summary>
    /// Every call builds a new personal profile from the appointment looked up by id, so the
    /// helpers take ids and never keep profiles.
    /// </summary>
    private Profile Personal(Guid appointmentId) =>
        Profile.CreatePersonal(_host.Get<IAppointmentService>().Get(appointmentId));

    /// <summary>
    /// What the last save stored, read past the operation's documents.
    /// </summary>
    private Task<DocumentDataDTO> Stored(Document document) => _host.Get<IDocumentDataService>().Get(document.Id);

    /// <summary>
    /// The profile's blank of the command, filled and executed.
    /// </summary>
    private async Task<Document> Execute<TCommand>(Document document, Guid appointmentId, Action<TCommand>? fill = null)
        where TCommand : IDocumentCommand
    {
        // First throws InvalidOperationException when no blank is offered. A test therefore fails
        // here whenever the document's state or the profile does not allow the step.
        var command = Documents.GetCommandsBlanksFor<TCommand>(document, Personal(appointmentId)).First();
        // The fill delegate is optional. Commands that need no input, such as accept, run exactly
        // as offered.
        fill?.Invoke(command);
        await Documents.ExecuteCommand(command);
        // The document is reloaded instead of returning the one passed in, so callers see the
        // state set by the command and its triggers.
        return await Documents.GetDocument(document.Id);
    }

    private async Task<Document> NewDemand(params Guid[] receivers)
    {
        // With no receivers given, the demand goes to Petrova alone. NewDemand(Petrova, Ivanov)
        // routes to both.
        receivers = receivers.Length == 0 ? [Petrova] : receivers;
        // Smirnov is always the author. Sent, the edit and the revoke all execute as Smirnov and
        // rely on this.
        var author = Personal(Smirnov);
        var type = _host.Get<IDocumentTypeProvider>().GetType(DemandTypeFactory.DocumentTypeId);
        // The document is created under a fresh id before any command runs; the create command
        // then fills it.
        var document = await Documents.CreateNewDocument(type, author, Guid.NewGuid());
        // The author is offered exactly one create blank, and Single throws otherwise; the cast
        // throws if that blank is of another type.
        var create = (CreateDocumentCommand)type.CreateAction.CreateBlanks(document, author).Single();
        create.Title = "О сверке расчётов";
        create.Text = "Прошу провести сверку расчётов с поставщиками за ноябрь.";
        // Every receiver gets Order 1, so all share one step of the route. The create step also
        // puts Kuznetsova ahead of them, as the first test asserts, although she is not named
        // here.
        create.Receivers = receivers.Select(x => new DocumentApprover { Appointment = Personal(x).Appointment, Order = 1 }).ToList();
        // After this the stored history has one entry, which the transaction tests count from.
        await Documents.ExecuteCommand(create);
        return await Documents.GetDocument(document.Id);
    }

    /// <summary>
    /// Leaves the demand on approvement with two history entries, create and send, as the
    /// wrong-state test expects.
    /// </summary>
    private async Task<Document> Sent() => await Execute<SendToApprovementDocumentCommand>(await NewDemand(), Smirnov);

    private async Task<Document> Approved()
    {
        // The accepts must follow route order. Petrova's slot stays NotStarted until Kuznetsova
        // signs, so Execute would find no blank for Petrova first.
        var document = await Execute<AcceptDocumentCommand>(await Sent(), Kuznetsova);
        return await Execute<AcceptDocumentCommand>(document, Petrova);
    }

    /// <summary>
    /// Single throws if the appointment has no slot in the route or has more than one.
    /// </summary>
    private static ApprovementSlot SlotOf(Document document, Guid appointmentId) =>
        document.Approvement.Single(x => x.Owner.Id == appointmentId);

    [Fact]
    public async Task A_demand_is_created_with_its_route_and_saved_by_an_edit()
    {
        var document = await NewDemand();
        Assert.Equal(DocumentState.Draft, document.State);
        // Only Petrova is a receiver, yet the route starts with Kuznetsova, placed there by the
        // create step.
        Assert.Equal([Kuznetsova, Petrova], document.Approvement.Select(x => x.Owner.Id));

        document = await Execute<EditDocumentCommand>(document, Smirnov, x => x.Title = "О сверке расчётов за ноябрь");

        // Reads the storage directly, so the assertion checks the save and not only the document
        // the service holds.
        var stored = await Stored(document);
        Assert.Equal(("О сверке расчётов за ноябрь", DocumentState.Draft), (stored.Title, stored.State));
        Assert.Equal([typeof(CreateDocumentCommand), typeof(EditDocumentCommand)], document.History.Select(x => x.Command.GetType()));
        // One stored entry per executed command: create, then edit.
        Assert.Equal(2, stored.History.Count);
    }

    [Fact]
    public async Task Sending_to_approvement_numbers_the_demand_and_starts_the_inner_chief()
    {
        var document = await Sent();

        var stored = await Stored(document);
        Assert.Equal(DocumentState.OnApprovement, stored.State);
        // The storage keeps the text form of the number assigned on sending.
        Assert.Equal(document.Number!.ToString(), stored.Number);
        Assert.NotEqual(DocumentNumber.Draft, document.Number);
        // Only the first step of the route starts; the receiver waits as NotStarted.
        Assert.Equal(ApprovementState.OnApprovement, SlotOf(document, Kuznetsova).ApprovementState);
        Assert.Equal(ApprovementState.NotStarted, SlotOf(document, Petrova).ApprovementState);
    }

    [Fact]
    public async Task Each_approver_accepts_in_route_order_and_the_approvement_ends()
    {
        // Kuznetsova's signature moves the route on, and only then does Petrova's slot become
        // OnApprovement.
        var document = await Execute<AcceptDocumentCommand>(await Sent(), Kuznetsova);
        Assert.NotNull(SlotOf(document, Kuznetsova).Signature);
        Assert.Equal(ApprovementState.OnApprovement, SlotOf(document, Petrova).ApprovementState);

        document = await Execute<AcceptDocumentCommand>(document, Petrova);

        Assert.All(document.Approvement, x => Assert.NotNull(x.Signature));
        // Only the end of approvement is asserted here, not the state that follows. The
        // implementation test pins that state down as OnImplementation.
        Assert.NotEqual(DocumentState.OnApprovement, (await Stored(document)).State);
    }

    [Fact]
    public async Task A_rejection_rejects_the_demand()
    {
        // One rejection by the first approver rejects the whole demand before Petrova is ever
        // asked.
        var document = await Execute<RejectDocumentCommand>(await Sent(), Kuznetsova, x => x.Comment = "Нет основания");

        Assert.Equal(DocumentState.Rejected, (await Stored(document)).State);
        Assert.Equal(ApprovementState.Rejected, SlotOf(document, Kuznetsova).ApprovementState);
    }

    [Fact]
    public async Task The_approved_demand_goes_to_implementation_and_the_receiver_implements_it()
    {
        var document = await Approved();
        // The approved demand moves to implementation, with the receiver as its one started
        // implementation slot.
        Assert.Equal(DocumentState.OnImplementation, (await Stored(document)).State);
        Assert.Single(document.StartedImplementation(), x => x.Owner.Id == Petrova);

        // Completing the only implementation slot completes the document, so the stored state
        // becomes Implemented.
        document = await Execute<ImplementDocumentCommand>(document, Petrova, x => x.Comment = "Сверка проведена");

        Assert.Equal(ImplementationState.Completed, document.Implementation.Single(x => x.Owner.Id == Petrova).ImplementationState);
        Assert.Equal(DocumentState.Implemented, (await Stored(document)).State);
    }

    /// <summary>
    /// Sent to Петрова and Иванов; Петрова has accepted and taken it in work, Иванов still approves.
    /// </summary>
    private async Task<Document> InWorkWhileIvanovApproves()
    {
        // Both receivers share Order 1. After Kuznetsova accepts, Petrova and Ivanov approve at
        // the same time, and Petrova's accept leaves the approvement open while Ivanov's slot is
        // pending.
        var document = await Execute<SendToApprovementDocumentCommand>(await NewDemand(Petrova, Ivanov), Smirnov);
        document = await Execute<AcceptDocumentCommand>(document, Kuznetsova);
        document = await Execute<AcceptDocumentCommand>(document, Petrova);
        Assert.Equal(ApprovementState.OnApprovement, SlotOf(document, Ivanov).ApprovementState);
        // Petrova takes the demand in work before the whole route is signed, which is the
        // situation this helper exists to build.
        return await Execute<TakeInWorkDocumentCommand>(document, Petrova);
    }

    [Fact]
    public async Task A_receiver_takes_the_demand_in_work_while_another_still_approves()
    {
        var document = await InWorkWhileIvanovApproves();

        // Taking in work marks Petrova's slot Executed, not Completed, and the stored document
        // Started.
        Assert.Equal(ImplementationState.Executed, document.Implementation.Single(x => x.Owner.Id == Petrova).ImplementationState);
        Assert.Equal(DocumentState.Started, (await Stored(document)).State);
        // Once the demand is taken, the blank is no longer offered: the list comes back empty and
        // nothing throws.
        Assert.Empty(Documents.GetCommandsBlanksFor<TakeInWorkDocumentCommand>(document, Personal(Petrova)));
    }

    [Fact]
    public async Task The_receiver_sets_a_responsible_and_dates_his_task()
    {
        // The responsible is stored as a delegation on Petrova's implementation slot, with Sidorov
        // as signer and Petrova as granter.
        var document = await Execute<SetResponsiblesDocumentCommand>(await Approved(), Petrova,
            x => x.Responsibles.Add(new SetResponsiblesDocumentCommand.Responsible { Appointment = Personal(Sidorov).Appointment }));
        var delegation = Assert.Single(document.Implementation.Single(x => x.Owner.Id == Petrova).Delegations);
        Assert.Equal((Sidorov, Petrova), (delegation.Signer.Id, delegation.Granter.Id));

        // The new deadline carries a time of day, 18:00.
        document = await Execute<SetDeadlineDocumentCommand>(document, Petrova, x => x.NewDeadline = new DateTime(2027, 1, 15, 18, 0, 0));

        // The delegation captured before the deadline command is the one asserted, so this passes
        // only if the command updates that same object. The time is dropped: 18:00 on the given
        // day comes back as midnight of that day.
        Assert.Equal(new DateTime(2027, 1, 15), delegation.Deadline);
        // TakeLast(2) skips the create, send and accepts that come earlier in the history.
        Assert.Equal([typeof(SetResponsiblesDocumentCommand), typeof(SetDeadlineDocumentCommand)], document.History.TakeLast(2).Select(x => x.Command.GetType()));
    }

    [Fact]
    public async Task An_approver_sends_the_demand_to_acquaintance_and_the_listener_acquaints()
    {
        // Petrova, the receiver of an approved demand, sends it to acquaintance, which gives
        // Ivanov a Pending slot.
        var document = await Execute<SendToAcquaintanceDocumentCommand>(await Approved(), Petrova,
            x => x.AcquaintanceAppointments = [Personal(Ivanov).Appointment]);
        var slot = document.Acquaintance.Single(x => x.Owner.Id == Ivanov);
        Assert.Equal(AcquaintanceState.Pending, slot.AcquaintanceState);

        document = await Execute<AcquaintanceWithDocumentCommand>(document, Ivanov);

        // Only leaving Pending is asserted, not which state is reached.
        Assert.NotEqual(AcquaintanceState.Pending, document.Acquaintance.Single(x => x.Owner.Id == Ivanov).AcquaintanceState);
    }

    [Fact]
    public async Task The_author_revokes_a_sent_demand()
    {
        // The author may revoke while the demand is still on approvement.
        var document = await Execute<RevokeDocumentCommand>(await Sent(), Smirnov, x => x.Comment = "Отпала необходимость");

        Assert.Equal(DocumentState.Revoked, (await Stored(document)).State);
    }

    [Fact]
    public async Task A_transaction_saves_its_commands_once_at_its_end()
    {
        var document = await NewDemand();

        // Commands inside the delegate run at once, but the storage is written only once, after
        // the delegate returns.
        await Documents.ExecuteTransaction(document.Id, async () =>
        {
            await Documents.ExecuteCommand(Documents.GetCommandsBlanksFor<EditDocumentCommand>(document, Personal(Smirnov)).Single());
            // Still one stored entry, the create's, because the edit is not saved in the middle of
            // the transaction.
            Assert.Equal(1, (await Stored(document)).History.Count);
            await Documents.ExecuteCommand(Documents.GetCommandsBlanksFor<SendToApprovementDocumentCommand>(document, Personal(Smirnov)).Single());
            return document;
        });

        var stored = await Stored(document);
        // Three entries after the commit, create, edit and send, all stored together.
        Assert.Equal((DocumentState.OnApprovement, 3), (stored.State, stored.History.Count));
    }

    [Fact]
    public async Task A_failed_transaction_saves_nothing()
    {
        var document = await NewDemand();

        // The delegate throws after a successful edit, and the same exception type comes out of
        // ExecuteTransaction.
        await Assert.ThrowsAsync<ValidationException>(() => Documents.ExecuteTransaction(document.Id, async () =>
        {
            var edit = Documents.GetCommandsBlanksFor<EditDocumentCommand>(document, Personal(Smirnov)).Single();
            edit.Title = "Другая тема";
            await Documents.ExecuteCommand(edit);
            throw new ValidationException("Сверка уже проведена");
        }));

        var stored = await Stored(document);
        // Title and history are as the create left them, since the edit inside the failed
        // transaction never reached storage.
        Assert.Equal(("О сверке расчётов", 1), (stored.Title, stored.History.Count));
    }

    [Fact]
    public async Task A_command_the_profile_may_not_execute_is_refused()
    {
        var document = await NewDemand();
        // Built by hand because Petrova is offered no blank, so the permission check inside
        // ExecuteCommand is what gets tested.
        var foreign = new SendToApprovementDocumentCommand { Document = document, Profile = Personal(Petrova) };

        Assert.Empty(Documents.GetCommandsBlanksFor<SendToApprovementDocumentCommand>(document, Personal(Petrova)));
        await Assert.ThrowsAsync<LackPermissionException>(() => Documents.ExecuteCommand(foreign));
        // The refused command leaves the draft untouched in storage.
        Assert.Equal(DocumentState.Draft, (await Stored(document)).State);
    }

    [Fact]
    public async Task A_command_in_the_wrong_state_is_refused()
    {
        var document = await Sent();
        var again = new SendToApprovementDocumentCommand { Document = document, Profile = Personal(Smirnov) };

        // GetActionFor returns null when no action of this command type is open to the profile in
        // the current state.
        Assert.Null(Documents.GetActionFor<SendToApprovementDocumentCommand>(document, Personal(Smirnov)));
        // A command in the wrong state is refused with LackPermissionException, the same type as
        // for a foreign profile.
        await Assert.ThrowsAsync<LackPermissionException>(() => Documents.ExecuteCommand(again));
        // History stays at create and send, so the refused repeat added nothing.
        Assert.Equal(2, (await Stored(document)).History.Count);
    }
}

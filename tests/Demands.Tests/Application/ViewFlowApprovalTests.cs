/*
 * Drives document commands as a client would, through DocumentRequestViewService. As opens one
 * operation per request with a login signed in; Offered takes a command from the drafts the
 * document offers that login; Execute runs it in a further operation stamped with the executor's
 * profile. Run chains these and rereads the document through Stored, so every assertion sees what
 * was stored rather than an object still held by an operation. Blank and Create start documents
 * from a type's blank, and Demand builds the standard demand that the tests then take through
 * creation, approval, delegation, preapprovement and coordination.
 */
using Demands.Application.View;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.Employees;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.OrgStructure;
using Demands.Services.Profiles;
using Demands.Services.Types;
using Demands.Services.Types.Factories;
using Demands.Tests.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Application;

/// <summary>
/// The document jobs as the host runs them through <see cref="DocumentRequestViewService"/>: each
/// request an operation of its own with its user signed in, each command taken as the document
/// offers it (GetDrafts) and filled in. People of example/orgstructure.json, by login.
/// </summary>
[Collection("Service locator")]
public class ViewFlowApprovalTests : IDisposable
{
    /// <summary>
    /// Each test gets a fresh host because xUnit builds a new class instance per test, and Dispose
    /// releases it; the shared collection keeps these tests from running in parallel with the
    /// others in it.
    /// </summary>
    private readonly ServicesHost _host = new();

    public void Dispose() => _host.Dispose();

    /// <summary>
    /// These appointment ids serve both as command inputs and as the owners slots are found by, so
    /// they must name appointments in the org structure the host loads.
    /// </summary>
    private static readonly Guid Ivanov = new("40000000-0000-0000-0000-000000000001");
    private static readonly Guid Petrova = new("40000000-0000-0000-0000-000000000002");
    private static readonly Guid Kuznetsova = new("40000000-0000-0000-0000-000000000004");
    private static readonly Guid Smirnov = new("40000000-0000-0000-0000-000000000006");

    /// <summary>
    /// One request: its own operation, the login signed in over the main profile.
    /// </summary>
    private async Task<T> As<T>(string login, Func<DocumentRequestViewService, IDocumentService, User, Task<T>> run)
    {
        // The operation ends when this method returns, so run is awaited here; returning its task
        // unawaited would dispose the scope while the request still ran.
        using var operation = _host.BeginOperation();
        var scope = operation.ServiceProvider;
        // Signing in within the operation's scope makes its scoped services see this login as the
        // current user.
        var user = _host.SignIn(login, scope);
        return await run(scope.GetRequiredService<DocumentRequestViewService>(), scope.GetRequiredService<IDocumentService>(), user);
    }

    /// <summary>
    /// Reads the document in an operation of its own through GetBypassCache, so checks see the
    /// state the command stored.
    /// </summary>
    private Task<Document> Stored(Guid id) => As("ivanov", (_, documents, _) => documents.GetBypassCache(id));

    /// <summary>
    /// The command as the document offers it to the user (a request), filled and executed (another).
    /// </summary>
    private Task<T?> Offered<T>(string login, Guid id) where T : DocumentCommandViewDTO =>
        As(login, async (service, documents, _) => service.GetDrafts(await documents.GetDocument(id)).OfType<T>().FirstOrDefault());

    private async Task<Document> Run<T>(string login, Guid id, Action<T>? fill = null) where T : DocumentCommandViewDTO
    {
        // A command the document does not offer this login stops the test with its type and login
        // in the message, instead of a null reference later.
        var command = await Offered<T>(login, id) ?? throw new InvalidOperationException($"{typeof(T).Name} не предложена пользователю {login}");
        fill?.Invoke(command);
        // The command object is executed in a second operation, as a client posts back what it was
        // offered.
        await Execute(login, command);
        return await Stored(id);
    }

    private Task<object> Execute(string login, DocumentCommandViewDTO command) => As(login, (service, _, user) =>
    {
        // The profile is always the executor's, not that of the login the command was offered to;
        // the last check of the route test relies on this.
        command.ProfileId = user.ProfileId;
        return service.ExecuteAsync(command, CancellationToken.None);
    });

    private static AppointmentViewDTO Appointment(Guid id) => new() { Id = id };

    /// <summary>
    /// Order sets the approver's place in the route.
    /// </summary>
    private static EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO Approver(Guid id, int order) => new() { Appointment = Appointment(id), Order = order };

    /// <summary>
    /// A blank of the type, on a new document that is not stored.
    /// </summary>
    private Task<EditDocumentCommandViewDTO> Blank(string login, Guid typeId) => As(login, async (service, documents, user) =>
        await service.GetBlankAsync(await documents.CreateNewDocument(_host.Get<IDocumentTypeProvider>().GetType(typeId), user.Profile, Guid.NewGuid())));

    /// <summary>
    /// A blank filled and executed: the document is created.
    /// </summary>
    private async Task<Guid> Create(string login, Guid typeId, Action<EditDocumentCommandViewDTO> fill)
    {
        // The blank's document is new and is not stored until the filled blank is executed.
        var blank = await Blank(login, typeId);
        fill(blank);
        await Execute(login, blank);
        // The id comes from the blank, since executing it creates the document under that id.
        return blank.DocumentId;
    }

    private Task<Guid> Demand() => Create("smirnov", DemandTypeFactory.DocumentTypeId, x =>
    {
        (x.Title, x.Text) = ("Заявка на бумагу", "Прошу закупить бумагу А4, 10 пачек.");
        // The chief approves first at order zero; the receiver follows at order one.
        x.InnerChiefApprover = Approver(Kuznetsova, 0);
        x.Receivers = [Approver(Petrova, 1)];
    });

    [Fact]
    public async Task Documents_are_created_from_blanks_drafted_edited_saved_registered_and_sent()
    {
        var id = await Demand();
        // The edit draft is built from the stored document, so it shows what the creating blank
        // stored.
        var draft = await As("smirnov", async (service, documents, _) => await service.GetEditDraftAsync(await documents.GetDocument(id)));
        Assert.Equal(("Заявка на бумагу", Kuznetsova), (draft.Title, draft.InnerChiefApprover.Appointment.Id));
        // A draft saved in one request is the edit draft of the next, until the edit runs.
        draft.Title = "Заявка на бумагу и тонер";
        // Saving only stores the draft; the document keeps its old title until the edit runs.
        await As("smirnov", (service, _, user) => { draft.ProfileId = user.ProfileId; return service.SaveCommandDraftAsync(draft); });
        draft = await As("smirnov", async (service, documents, _) => await service.GetEditDraftAsync(await documents.GetDocument(id)));
        Assert.Equal("Заявка на бумагу и тонер", draft.Title);
        // Executing the saved draft applies it; the document stays New because nothing sent it on.
        await Execute("smirnov", draft);
        var document = await Stored(id);
        Assert.Equal(("Заявка на бумагу и тонер", DocumentState.New), (document.Title, document.State));

        var errand = await Blank("kuznetsova", ErrandTypeFactory.DocumentTypeId);
        (errand.Title, errand.Text) = ("Подготовить договор", "Подготовить договор поставки бумаги.");
        // Executing the errand blank creates the errand; the save below stores the same edit
        // through the offered save command.
        await Execute("kuznetsova", errand);
        document = await Run<SaveDocumentCommandViewDTO>("kuznetsova", errand.DocumentId, x => x.EditCommand = errand);
        Assert.Equal(("Подготовить договор", DocumentState.New), (document.Title, document.State));
        var register = await Offered<RegisterDocumentCommandViewDTO>("kuznetsova", errand.DocumentId);
        // Registration without implementation tasks is refused by validation with the message
        // asserted here.
        Assert.Equal("Укажите задачи", (await Assert.ThrowsAsync<ValidationException>(() => Execute("kuznetsova", register!))).Message);
        errand.ImplementationTasks = [new() { Title = "Договор", Text = "Подготовить договор поставки", Deadline = new DateTime(2027, 2, 1), Implementors = [new() { Appointment = Appointment(Smirnov) }] }];
        // With a task added, the same registration passes; the edit goes with the register command
        // so the task is stored with it.
        document = await Run<RegisterDocumentCommandViewDTO>("kuznetsova", errand.DocumentId, x => x.EditCommand = errand);
        // A registered errand gets a real number instead of the draft one.
        Assert.NotEqual(DocumentNumber.Draft, document.Number);
        // The single implementation slot belongs to the task's implementor.
        Assert.Equal(Smirnov, Assert.Single(document.Implementation).Owner.Id);

        var announcement = await Create("smirnov", MulticastAnnouncementTypeFactory.DocumentTypeId, x => (x.Title, x.Text, x.Receivers) = ("О субботнике", "В субботу субботник.", [Approver(Petrova, 1)]));
        document = await Run<SendToApprovementDocumentCommandViewDTO>("smirnov", announcement);
        Assert.Equal(DocumentState.OnApprovement, document.State);
    }

    /// <summary>
    /// A draft saved on a blank stores its new document, unsent, and the author finds the draft in it.
    /// </summary>
    [Fact]
    public async Task A_draft_saved_on_a_new_document_is_found_again_by_its_author()
    {
        var blank = await Blank("smirnov", DemandTypeFactory.DocumentTypeId);
        blank.Title = "Заявка на тонер";
        // The draft is saved on the blank before any execute, and that alone stores the new
        // document.
        await As("smirnov", (service, _, user) => { blank.ProfileId = user.ProfileId; return service.SaveCommandDraftAsync(blank); });

        var draft = await As("smirnov", async (service, documents, _) => await service.GetEditDraftAsync(await documents.GetDocument(blank.DocumentId)));
        Assert.Equal(("Заявка на тонер", DocumentState.New), (draft.Title, (await Stored(blank.DocumentId)).State));
    }

    /// <summary>
    /// Single fails when the owner has no slot or more than one.
    /// </summary>
    private static ApprovementSlot SlotOf(Document document, Guid owner) => document.Approvement.Single(x => x.Owner.Id == owner);

    [Fact]
    public async Task Approvers_delegate_escalate_reject_accept_and_refuse_and_the_route_is_edited()
    {
        var id = await Demand();
        var document = await Run<SendToApprovementDocumentCommandViewDTO>("smirnov", id);
        // Sending starts the chief's slot first, since her order is the lowest.
        Assert.Equal((DocumentState.OnApprovement, ApprovementState.Started), (document.State, SlotOf(document, Kuznetsova).ApprovementState));

        document = await Run<DelegateSignDocumentCommandViewDTO>("kuznetsova", id, x => x.Signer = Appointment(Smirnov));
        Assert.Equal(Smirnov, SlotOf(document, Kuznetsova).GetLastDelegation().Signer.Id);
        // The delegate gives the signing back; the chief delegates again, revokes, and finally
        // escalates, and only the escalation is checked.
        document = await Run<GiveBackSignDocumentCommandViewDTO>("smirnov", id, x => x.Comment = "Не моя компетенция");
        document = await Run<DelegateSignDocumentCommandViewDTO>("kuznetsova", id, x => x.Signer = Appointment(Smirnov));
        document = await Run<RevokeSignDocumentCommandViewDTO>("kuznetsova", id);
        document = await Run<EscalateSignDocumentCommandViewDTO>("kuznetsova", id, x => x.Signer = Appointment(Ivanov));
        Assert.Equal((ApprovementDelegationReason.EscalateApprovement, Ivanov), (SlotOf(document, Kuznetsova).GetLastDelegation().Reason, SlotOf(document, Kuznetsova).GetLastDelegation().Signer.Id));

        // The author adds an approver with the last purpose he may edit and a high order, so the
        // new slot lies after those already in the route.
        document = await Run<EditApprovementDocumentCommandViewDTO>("smirnov", id, x => x.Approvers.Add(new() { Appointment = Appointment(Ivanov), Purpose = x.EditablePurposes.Last(), Order = 9 }));
        // Added but not yet reached, the new slot is NotStarted.
        Assert.Equal(ApprovementState.NotStarted, SlotOf(document, Ivanov).ApprovementState);
        document = await Run<RejectDocumentCommandViewDTO>("ivanov", id, x => x.Comment = "Нет основания");
        // One rejection rejects the whole document.
        Assert.Equal(DocumentState.Rejected, document.State);

        document = await Run<ResendToApprovementDocumentCommandViewDTO>("smirnov", id);
        Assert.Equal(DocumentState.OnApprovement, document.State);
        // Fetched while still offered and kept unexecuted, so it can be sent after the acceptance
        // as a stale command.
        var reject = await Offered<RejectDocumentCommandViewDTO>("kuznetsova", id);
        document = await Run<AcceptDocumentCommandViewDTO>("kuznetsova", id, x => x.Comment = "Согласовано");
        document = await Run<RefuseToApproveDocumentCommandViewDTO>("ivanov", id, x => x.Comment = "Не по профилю");
        // The chief approved, the added approver refused and the receiver's slot is started: a
        // refusal does not stop the route.
        Assert.Equal((ApprovementState.Approved, ApprovementState.Refused, ApprovementState.Started),
            (SlotOf(document, Kuznetsova).ApprovementState, SlotOf(document, Ivanov).ApprovementState, SlotOf(document, Petrova).ApprovementState));

        // Once accepted, the chief is offered no rejection, and the one she was offered before is refused.
        Assert.Null(await Offered<RejectDocumentCommandViewDTO>("kuznetsova", id));
        reject.Comment = "Передумала";
        // The stale rejection fails validation although it was offered before.
        await Assert.ThrowsAsync<ValidationException>(() => Execute("kuznetsova", reject));
        // A command the profile may not run: the receiver's acceptance, sent by the author.
        var accept = await Offered<AcceptDocumentCommandViewDTO>("petrova", id);
        // Execute stamps the author's profile on the receiver's acceptance, and validation refuses
        // it.
        await Assert.ThrowsAsync<ValidationException>(() => Execute("smirnov", accept!));
        // The failed command changed nothing: the receiver's slot is still started.
        Assert.Equal(ApprovementState.Started, SlotOf(await Stored(id), Petrova).ApprovementState);
    }

    [Fact]
    public async Task The_chief_sends_to_preapprovement_and_coordination_then_accepts_and_the_receiver_adds_another()
    {
        var id = await Demand();
        var document = await Run<SendToApprovementDocumentCommandViewDTO>("smirnov", id);
        // Two preapprovers are asked before the chief decides; each answers separately below.
        document = await Run<SendToPreapprovementDocumentCommandViewDTO>("kuznetsova", id, x => x.Preapprovers = [new() { Appointment = Appointment(Smirnov) }, new() { Appointment = Appointment(Ivanov) }]);
        document = await Run<PreapproveDocumentCommandViewDTO>("smirnov", id, x => x.Comment = "Согласен");
        document = await Run<PrerejectDocumentCommandViewDTO>("ivanov", id, x => x.Comment = "Не согласен");
        // Preapprovements stay in the chief's slot in the order they were asked.
        Assert.Equal([PreapprovementState.Approved, PreapprovementState.Rejected], SlotOf(document, Kuznetsova).Preapprovement.Select(x => x.PreapprovementState));

        // She sends it to coordination, takes it back, sends it again; the coordinator finishes, reopens and finishes.
        document = await Run<SendToCoordinationDocumentCommandViewDTO>("kuznetsova", id, x => x.CoordinatorAppointmentId = Smirnov);
        // Revoking coordination removes its empowerment entirely, so the second send starts from
        // nothing.
        document = await Run<RevokeCoordinationDocumentCommandViewDTO>("kuznetsova", id);
        Assert.Empty(document.Empowerment);
        document = await Run<SendToCoordinationDocumentCommandViewDTO>("kuznetsova", id, x => x.CoordinatorAppointmentId = Smirnov);
        document = await Run<FinishCoordinationDocumentCommandViewDTO>("smirnov", id, x => x.Comment = "Замечаний нет");
        document = await Run<BackToCoordinationDocumentCommandViewDTO>("smirnov", id);
        // Going back to coordination keeps the single empowerment but clears its signature.
        Assert.Null(Assert.Single(document.Empowerment).Signature);
        document = await Run<FinishCoordinationDocumentCommandViewDTO>("smirnov", id, x => x.Comment = "Замечаний нет");
        // After finishing again the empowerment was sent by the chief, signed with the
        // coordinator's comment, and its scratch list is published.
        Assert.Equal((Kuznetsova, "Замечаний нет", true), (document.Empowerment[0].Sender.Id, document.Empowerment[0].Signature?.Comment, document.Empowerment[0].ScratchList.IsPublished));

        document = await Run<AcceptDocumentCommandViewDTO>("kuznetsova", id, x => x.Comment = "Согласовано");
        Assert.Equal(ApprovementState.Approved, SlotOf(document, Kuznetsova).ApprovementState);

        // The receiver reached forwards the demand to one more receiver, who is started beside her.
        document = await Run<AddReceiversDocumentCommandViewDTO>("petrova", id, x => x.Receivers = [Appointment(Ivanov)]);
        // The added receiver starts at once beside the one who added him.
        Assert.Equal((ApprovementState.Started, ApprovementState.Started), (SlotOf(document, Petrova).ApprovementState, SlotOf(document, Ivanov).ApprovementState));
        // ThrowsAsync demands exactly ValidationException, so this passes only if the command is
        // offered to the author and then refused, since a command not offered makes Run throw
        // InvalidOperationException.
        await Assert.ThrowsAsync<ValidationException>(() => Run<AddReceiversDocumentCommandViewDTO>("smirnov", id, x => x.Receivers = [Appointment(Ivanov)]));
    }
}

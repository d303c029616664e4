using Demands.Application.View;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.User;
using Demands.Core;
using Demands.Core.Model;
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
using Demands.Core.Model.Signatures;

namespace Demands.Tests.Application;

/// <summary>
/// A memo past its approvement driven as the host drives it: each step one operation of its own with
/// the acting user signed in, each command taken as the document's details offer it to that user and
/// run through DocumentRequestViewService. The people are those of example/orgstructure.json: Смирнов
/// writes to Петрова through his chief Кузнецова; Сидоров works under Петрова.
/// </summary>
[Collection("Service locator")]
public class ViewFlowImplementationTests : IDisposable
{
    private static readonly Guid DemandType = DemandTypeFactory.DocumentTypeId;
    private static readonly Guid Ivanov = new("40000000-0000-0000-0000-000000000001");
    private static readonly Guid Petrova = new("40000000-0000-0000-0000-000000000002");
    private static readonly Guid Sidorov = new("40000000-0000-0000-0000-000000000003");
    private static readonly Guid Kuznetsova = new("40000000-0000-0000-0000-000000000004");
    private static readonly Guid Smirnov = new("40000000-0000-0000-0000-000000000006");

    private readonly ServicesHost _host = new();

    public void Dispose() => _host.Dispose();

    /// <summary>
    /// One request of the host: an operation of its own, the user of the login signed in, the step run in it.
    /// </summary>
    private async Task<T> Operation<T>(string login, Func<IServiceProvider, User, Task<T>> step)
    {
        using var operation = DemandsModule.BeginOperation(_host.Get<IServiceProvider>(), WellKnownApplication.Demands);
        var scope = operation.ServiceProvider;
        var aggregatedProfile = Profiles.AggregatedFor(scope.GetRequiredService<DemandsOrganizationView>().DomainLoginEmployeeMap[login]).First();
        var user = new User(aggregatedProfile);
        user.SetOperationProfile(aggregatedProfile.MainProfile);
        scope.GetRequiredService<IUserService>().InitializeUserContext(user, new DefaultHttpContext { RequestServices = scope },
            scope.GetRequiredService<DemandsConfiguration>().DefaultRoles ?? [], false);
        return await step(scope, user);
    }

    private Task<object> Run(string login, IDocumentRequestDTO request) => Operation(login, (scope, user) =>
    {
        if (request is DocumentCommandViewDTO { ProfileId: var profileId } command && profileId == Guid.Empty)
            (command.ProfileId, command.Profile) = (user.ProfileId, new ProfileViewDTO { Id = user.ProfileId });
        return scope.GetRequiredService<DocumentRequestViewService>().ExecuteAsync(request, CancellationToken.None);
    });

    private async Task<DocumentDetailsViewDTO> Details(string login, Guid id) => (DocumentDetailsViewDTO)await Operation(login, (scope, user) =>
        scope.GetRequiredService<DocumentRequestViewService>().ExecuteAsync(
            new GetDetailsDocumentQueryViewDTO { DocumentId = id, DocumentTypeId = DemandType, ProfileId = user.ProfileId }, CancellationToken.None));

    /// <summary>
    /// The command as the details offer it to the user, filled and run as a request of its own.
    /// </summary>
    private async Task<Document> Offered<T>(string login, Guid id, Action<T>? fill = null) where T : DocumentCommandViewDTO
    {
        var commands = (await Details(login, id)).Commands;
        var command = commands.OfType<T>().FirstOrDefault()
                      ?? throw new InvalidOperationException($"{login}: {typeof(T).Name} не предложена среди {string.Join(", ", commands.Select(x => x.Type))}");
        fill?.Invoke(command);
        await Run(login, command);
        return await Stored(id);
    }

    private Task<Document> Stored(Guid id) => Operation("smirnov", (scope, _) => scope.GetRequiredService<IDocumentService>().GetDocument(id));

    /// <summary>
    /// Смирнов's memo to Петрова written, sent and accepted by Кузнецова and Петрова through the view service.
    /// </summary>
    private async Task<Guid> Approved()
    {
        var id = Guid.NewGuid();
        await Run("smirnov", new EditDocumentCommandViewDTO
        {
            DocumentId = id, DocumentTypeId = DemandType, DocumentType = new() { Id = DemandType },
            Title = "О сверке расчётов", Text = "Прошу провести сверку расчётов с поставщиками за ноябрь.",
            InnerChiefApprover = new() { Appointment = new() { Id = Kuznetsova } },
            Receivers = [new() { Appointment = new() { Id = Petrova }, Order = 1 }]
        });
        await Run("smirnov", new SendToApprovementDocumentCommandViewDTO { DocumentId = id, DocumentTypeId = DemandType });
        await Offered<AcceptDocumentCommandViewDTO>("kuznetsova", id);
        await Offered<AcceptDocumentCommandViewDTO>("petrova", id);
        return id;
    }

    private static AppointmentViewDTO A(Guid id) => new() { Id = id };

    private static ImplementationSlot SlotOf(Document document, Guid owner) => document.Implementation.Single(x => x.Owner!.Id == owner);

    /// <summary>
    /// Approved, Петрова has set Сидоров responsible under her, and Смирнов has added Иванов's task
    /// «Акт сверки», checked by Кузнецова, after Петрова's work.
    /// </summary>
    private async Task<Guid> WithAddedTask()
    {
        var id = await Approved();
        await Offered<SetResponsiblesDocumentCommandViewDTO>("petrova", id, x => x.Responsibles.Add(new() { Appointment = A(Sidorov), Deadline = new DateTime(2027, 1, 15) }));
        await Offered<AddImplementationDocumentCommandViewDTO>("smirnov", id, x => x.ImplementationTasks =
            [new() { Title = "Акт сверки", Text = "Подписать акт сверки", Deadline = new DateTime(2027, 1, 20), Verifier = A(Kuznetsova), Implementors = [new() { Appointment = A(Ivanov) }] }]);
        return id;
    }

    [Fact]
    public async Task The_receiver_and_the_added_implementor_implement_and_the_delegated_verifier_verifies()
    {
        var id = await WithAddedTask();
        var document = await Offered<ImplementDocumentCommandViewDTO>("petrova", id, x => x.Comment = "Сверка проведена");
        Assert.Equal(ImplementationState.Implemented, SlotOf(document, Petrova).ImplementationState);
        Assert.Equal(ImplementationState.Started, SlotOf(document, Ivanov).ImplementationState);

        await Offered<ImplementDocumentCommandViewDTO>("ivanov", id, x => x.Comment = "Акт подписан");
        await Offered<DelegateVerificationDocumentCommandViewDTO>("kuznetsova", id, x => x.Responsible = A(Smirnov));
        document = await Offered<VerifyDocumentCommandViewDTO>("smirnov", id, x => x.Comment = "Принято");

        var ivanov = SlotOf(document, Ivanov);
        Assert.Equal(("Акт сверки", ImplementationState.Implemented, "Акт подписан"), (ivanov.Task!.Title, ivanov.ImplementationState, ivanov.Signature!.Comment));
        Assert.Equal(VerificationState.Verified, Assert.Single(document.Verification).VerificationState);
        Assert.Equal((Sidorov, ImplementationState.Implemented), (SlotOf(document, Petrova).Delegations.Single().Signer!.Id, SlotOf(document, Petrova).Delegations.Single().ImplementationState));
        Assert.Empty((await Details("petrova", id)).Commands.OfType<ImplementDocumentCommandViewDTO>());
    }

    [Fact]
    public async Task The_receiver_takes_her_work_back_and_refuses_it_and_the_verifier_revokes_the_added_slot()
    {
        var id = await WithAddedTask();
        await Offered<ImplementDocumentCommandViewDTO>("petrova", id);

        var document = await Offered<BackToWorkDocumentCommandViewDTO>("petrova", id);
        Assert.Equal(ImplementationState.Started, SlotOf(document, Petrova).ImplementationState);
        document = await Offered<RefuseToImplementDocumentCommandViewDTO>("petrova", id, x => x.Comment = "Не в моей компетенции");
        Assert.Equal(ImplementationState.Refused, SlotOf(document, Petrova).ImplementationState);

        // Only the verifier of a started slot revokes it; the implementor is offered nothing then.
        Assert.Empty((await Details("smirnov", id)).Commands.OfType<RevokeImplementationSlotDocumentCommandViewDTO>());
        document = await Offered<RevokeImplementationSlotDocumentCommandViewDTO>("kuznetsova", id);
        Assert.Equal(ImplementationState.NotStarted, SlotOf(document, Ivanov).ImplementationState);
        Assert.Empty((await Details("ivanov", id)).Commands.OfType<ImplementDocumentCommandViewDTO>());
    }
}

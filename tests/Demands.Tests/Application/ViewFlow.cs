using Demands.Application.View;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.User;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Infrastructure;
using Demands.Request;
using Demands.Services;
using Demands.Services.Types.Factories;
using Demands.Tests.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Application;

/// <summary>
/// A document driven as the host drives it: each step one operation of its own with the acting user
/// signed in, each command taken as the document's details offer it to that user and run through
/// DocumentRequestViewService. The people are those of example/orgstructure.json.
/// </summary>
public abstract class ViewFlow : IDisposable
{
    protected static readonly Guid DemandType = DemandTypeFactory.DocumentTypeId;
    protected static readonly Guid Ivanov = new("40000000-0000-0000-0000-000000000001");
    protected static readonly Guid Petrova = new("40000000-0000-0000-0000-000000000002");
    protected static readonly Guid Sidorov = new("40000000-0000-0000-0000-000000000003");
    protected static readonly Guid Kuznetsova = new("40000000-0000-0000-0000-000000000004");
    protected static readonly Guid Smirnov = new("40000000-0000-0000-0000-000000000006");

    internal readonly ServicesHost _host = new();

    public void Dispose() => _host.Dispose();

    /// <summary>
    /// One request of the host: an operation of its own, the user of the login signed in, the step run in it.
    /// </summary>
    protected async Task<T> Operation<T>(string login, Func<IServiceProvider, User, Task<T>> step)
    {
        using var operation = DemandsModule.BeginOperation(_host.Get<IServiceProvider>(), WellKnownApplication.Demands);
        var scope = operation.ServiceProvider;
        var user = _host.SignIn(login, scope, scope.GetRequiredService<DemandsConfiguration>().DefaultRoles ?? []);
        return await step(scope, user);
    }

    protected Task<object> Run(string login, IDocumentRequestDTO request) => Operation(login, (scope, user) =>
    {
        if (request is DocumentCommandViewDTO { ProfileId: var profileId } command && profileId == Guid.Empty)
            (command.ProfileId, command.Profile) = (user.ProfileId, new ProfileViewDTO { Id = user.ProfileId });
        return scope.GetRequiredService<DocumentRequestViewService>().ExecuteAsync(request, CancellationToken.None);
    });

    protected async Task<DocumentDetailsViewDTO> Details(string login, Guid id, Guid? typeId = null) => (DocumentDetailsViewDTO)await Operation(login, (scope, user) =>
        scope.GetRequiredService<DocumentRequestViewService>().ExecuteAsync(
            new GetDetailsDocumentQueryViewDTO { DocumentId = id, DocumentTypeId = typeId ?? DemandType, ProfileId = user.ProfileId }, CancellationToken.None));

    /// <summary>
    /// The command as the details offer it to the user, filled and run as a request of its own.
    /// </summary>
    protected async Task<Document> Offered<T>(string login, Guid id, Action<T>? fill = null, Guid? typeId = null) where T : DocumentCommandViewDTO
    {
        var commands = (await Details(login, id, typeId)).Commands;
        var command = commands.OfType<T>().FirstOrDefault()
                      ?? throw new InvalidOperationException($"{login}: {typeof(T).Name} не предложена среди {string.Join(", ", commands.Select(x => x.Type))}");
        fill?.Invoke(command);
        await Run(login, command);
        return await Stored(id);
    }

    /// <summary>
    /// Смирнов's memo to the receivers (Петрова if none named) through his chief Кузнецова, written
    /// through the view service.
    /// </summary>
    protected async Task<Guid> NewDemand(params Guid[] receivers)
    {
        var id = Guid.NewGuid();
        await Run("smirnov", new EditDocumentCommandViewDTO
        {
            DocumentId = id, DocumentTypeId = DemandType, DocumentType = new() { Id = DemandType },
            Title = "О сверке расчётов", Text = "Прошу провести сверку расчётов с поставщиками за ноябрь.",
            InnerChiefApprover = new() { Appointment = A(Kuznetsova) },
            Receivers = (receivers.Length == 0 ? [Petrova] : receivers).Select(x => new EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO { Appointment = A(x), Order = 1 }).ToList()
        });
        return id;
    }

    /// <summary>
    /// The memo sent to approvement: Кузнецова's chief slot started, the receivers' waiting for it.
    /// </summary>
    protected async Task<Guid> Sent(params Guid[] receivers)
    {
        var id = await NewDemand(receivers);
        await Run("smirnov", new SendToApprovementDocumentCommandViewDTO { DocumentId = id, DocumentTypeId = DemandType });
        return id;
    }

    protected Task<Document> Stored(Guid id) => Operation("smirnov", (scope, _) => scope.GetRequiredService<IDocumentService>().GetDocument(id));

    protected static AppointmentViewDTO A(Guid id) => new() { Id = id };
}

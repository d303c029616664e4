using Demands.Application.View;
using Demands.Application.View.DTO.Command;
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

    protected Task<Document> Stored(Guid id) => Operation("smirnov", (scope, _) => scope.GetRequiredService<IDocumentService>().GetDocument(id));

    protected static AppointmentViewDTO A(Guid id) => new() { Id = id };
}

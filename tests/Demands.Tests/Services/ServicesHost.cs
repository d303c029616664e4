using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;
using Demands.Infrastructure;
using Demands.Services;
using Demands.Services.OrgStructure;
using Demands.Services.Profiles;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Services;

/// <summary>
/// The composition root started as the host starts it, with the example's configuration, and one
/// operation begun in it; disposing ends the operation, the job server and the provider.
/// </summary>
internal sealed class ServicesHost : IDisposable
{
    private readonly ServiceProvider _provider;
    private readonly IDisposable _jobs;
    private readonly IServiceScope _operation;

    public ServicesHost(Action<IServiceCollection>? configure = null)
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir!.FullName, "example", "orgstructure.json")))
        {
            dir = dir.Parent;
        }

        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["ConnectionStrings:Demands:Provider"] = WellKnownDatabaseProviders.InMemory,
            ["OrgStructure:FakeOrganizationJSONFilePath"] = Path.Combine(dir.FullName, "example", "orgstructure.json"),
            ["AcquaintanceSuggestedComments:0"] = "Для сведения"
        }).Build();

        var services = new ServiceCollection();
        new DemandsModule(configuration).RegisterServices(services);
        configure?.Invoke(services);
        _provider = services.BuildServiceProvider();
        _jobs = DemandsModule.Start(_provider);
        _operation = DemandsModule.BeginOperation(_provider, Core.Model.WellKnownApplication.Demands);
    }

    public T Get<T>() where T : notnull => _operation.ServiceProvider.GetRequiredService<T>();

    /// <summary>
    /// Another operation (request) of the host, inside the one begun; dispose it when it ends.
    /// </summary>
    public IServiceScope BeginOperation() => DemandsModule.BeginOperation(_provider, Core.Model.WellKnownApplication.Demands);

    /// <summary>
    /// The employee of the login (example/orgstructure.json) signed in on his main profile, as the host
    /// does per request: in the begun operation or the one given, with the roles given or "User".
    /// </summary>
    public User SignIn(string login, IServiceProvider? operation = null, string[]? roles = null)
    {
        var scope = operation ?? _operation.ServiceProvider;
        var aggregatedProfile = Profiles.AggregatedFor(scope.GetRequiredService<DemandsOrganizationView>().DomainLoginEmployeeMap[login]).First();
        var user = new User(aggregatedProfile);
        user.SetOperationProfile(aggregatedProfile.MainProfile);
        scope.GetRequiredService<IUserService>().InitializeUserContext(user, new DefaultHttpContext { RequestServices = scope }, roles ?? ["User"], false);
        return user;
    }

    public void Dispose()
    {
        _operation.Dispose();
        _jobs.Dispose();
        _provider.Dispose();
    }

    /// <summary>
    /// Asked until the index has taken the saved change in (the job that re-indexes a document runs
    /// in the background).
    /// </summary>
    public static async Task<T> Indexed<T>(Func<Task<T>> ask, Func<T, bool> taken)
    {
        var deadline = DateTime.UtcNow.AddSeconds(30);
        var result = await ask();
        while (!taken(result) && DateTime.UtcNow < deadline)
        {
            await Task.Delay(100);
            result = await ask();
        }

        return result;
    }

    /// <summary>
    /// Waits until the background jobs queued so far, and those they queue, have run (the job server
    /// counts a job enqueued until a worker has it processing, and processing until it has run).
    /// </summary>
    public static Task JobsRun() => Indexed(() => Task.FromResult(Hangfire.JobStorage.Current.GetMonitoringApi().GetStatistics()),
        x => x.Enqueued + x.Processing == 0);
}

using Demands.Core;
using Demands.Infrastructure;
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
            ["OrgStructure:FakeOrganizationJSONFilePath"] = Path.Combine(dir.FullName, "example", "orgstructure.json")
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

    public void Dispose()
    {
        _operation.Dispose();
        _jobs.Dispose();
        _provider.Dispose();
    }
}

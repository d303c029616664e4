using System.Reflection;
using Demands.Core;
using Demands.Core.Model.DocumentTypes;
using Demands.Infrastructure;
using Demands.Core.Model.Commands;
using Demands.Services.Triggers.Documents;
using Demands.Services.Types.Factories;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Solo.Plugin.Module;

namespace Demands.Tests;

/// <summary>
/// The composition root as the host joins it: the module registers, the provider is built, Start
/// points the locator at it.
/// </summary>
[Collection("Service locator")]
public class CompositionRootTests
{
    private static IConfiguration Configuration()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir!.FullName, "example", "orgstructure.json")))
        {
            dir = dir.Parent;
        }

        return new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["ConnectionStrings:Demands:Provider"] = WellKnownDatabaseProviders.InMemory,
            ["OrgStructure:FakeOrganizationJSONFilePath"] = Path.Combine(dir.FullName, "example", "orgstructure.json")
        }).Build();
    }

    /// <summary>
    /// Registered services whose dependencies nothing implements yet; each leaves this list (and the
    /// test then fails until it is taken out) once its dependency is registered.
    /// </summary>
    private static readonly Type[] AwaitingImplementation =
    [
        typeof(Services.LanguageUtils.IOrgTextFormatter) // IDeclensionService
    ];

    [Fact]
    public void Every_registered_service_resolves()
    {
        var services = new ServiceCollection();
        new DemandsModule(Configuration()).RegisterServices(services);
        using var provider = services.BuildServiceProvider();
        DemandsModule.Start(provider);

        using var operation = DemandsModule.BeginOperation(provider, Core.Model.WellKnownApplication.Demands);
        var unresolved = services
            .Where(x => !x.ServiceType.IsGenericTypeDefinition)
            .Select(x => x.ServiceType)
            .Distinct()
            .Where(x => !Resolves(operation.ServiceProvider, x))
            .ToList();

        Assert.Equal(AwaitingImplementation, unresolved);
        Assert.Equal(WellKnownDatabaseProviders.InMemory, Service<DemandsConfiguration>.GetInstance().DemandsConnectionString!.Provider);
        Assert.Contains(services, x => x.ServiceType == typeof(IDocumentTrigger) && x.ImplementationType == typeof(EndApprovementDocumentTrigger));
    }

    private static bool Resolves(IServiceProvider provider, Type serviceType)
    {
        try
        {
            return provider.GetServices(serviceType).All(x => x != null);
        }
        catch (InvalidOperationException)
        {
            return false;
        }
    }

    [Fact]
    public void Plugin_module_registers_the_add_on_assembly_types()
    {
        var services = new ServiceCollection();
        new AddOnModule(Configuration()).RegisterServices(services);

        Assert.Contains(services, x => x.ServiceType == typeof(IDocumentTypeConfiguration) && x.ImplementationType == typeof(AddOnTypeConfiguration));
        Assert.Equal(typeof(AddOnModule).Assembly, ((AddOnModule.Marker)services.Single(x => x.ServiceType == typeof(AddOnModule.Marker)).ImplementationInstance!).Assembly);
        Assert.DoesNotContain(services, x => x.ImplementationType == typeof(EndApprovementDocumentTrigger));
    }

    private sealed class AddOnModule(IConfiguration configuration) : PluginDomainModule(configuration)
    {
        public sealed class Marker(Assembly assembly)
        {
            public Assembly Assembly { get; } = assembly;
        }

        protected override void RegisterServices(IServiceCollection services, Assembly assembly) =>
            services.AddSingleton(new Marker(assembly));
    }

    private sealed class AddOnTypeConfiguration : IDocumentTypeConfiguration
    {
        public void Configure(DocumentType documentType) => documentType.Name += " (дополнение)";
    }
}

/*
 * Checks that the Demands composition root can be built and resolved. Configuration supplies an
 * in-memory database and the example org structure, which it finds by climbing up from the test
 * output folder. The first test registers the module, builds the provider, starts it and opens an
 * operation, then resolves every non-generic service type and collects the names of dependencies
 * that cannot be built. The second test checks that a PluginDomainModule subclass scans its own
 * assembly for type configurations and hands that assembly to its RegisterServices override.
 */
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
    internal static IConfiguration Configuration()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        // Climbs parent folders until one holds example/orgstructure.json; the file must exist in
        // some ancestor of the output folder.
        while (!File.Exists(Path.Combine(dir!.FullName, "example", "orgstructure.json")))
        {
            dir = dir.Parent;
        }

        // The ":0" key binds as the first element of the AcquaintanceSuggestedComments array.
        return new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["ConnectionStrings:Demands:Provider"] = WellKnownDatabaseProviders.InMemory,
            ["OrgStructure:FakeOrganizationJSONFilePath"] = Path.Combine(dir.FullName, "example", "orgstructure.json"),
            ["AcquaintanceSuggestedComments:0"] = "Для сведения"
        }).Build();
    }

    [Fact]
    public void Every_registered_service_resolves()
    {
        var services = new ServiceCollection();
        new DemandsModule(Configuration()).RegisterServices(services);
        using var provider = services.BuildServiceProvider();
        using var jobs = DemandsModule.Start(provider);

        // Services are resolved from the operation's provider so that scoped registrations can be
        // built.
        using var operation = DemandsModule.BeginOperation(provider, Core.Model.WellKnownApplication.Demands);
        // Open generic definitions are skipped because they cannot be resolved by themselves;
        // Distinct drops types registered more than once.
        var missing = services
            .Where(x => !x.ServiceType.IsGenericTypeDefinition)
            .Select(x => x.ServiceType)
            .Distinct()
            .Select(x => MissingDependency(operation.ServiceProvider, x))
            .Where(x => x != null)
            .Distinct()
            .ToList();

        // A service may wait only for a contract that no class of the parts implements yet.
        var implementations = DemandsModule.PartAssemblies.SelectMany(x => x.GetTypes())
            .Where(x => x is { IsClass: true, IsAbstract: false })
            .ToList();
        // A missing dependency fails the test if its type cannot be found or if some concrete
        // class in the part assemblies implements it; it passes only when the type has no
        // implementation anywhere in the parts.
        Assert.DoesNotContain(missing, x => FindType(x) is not { } type || implementations.Any(i => i.IsAssignableTo(type)));
        // Service<T>.GetInstance reads through the locator that Start pointed at this provider.
        Assert.Equal(WellKnownDatabaseProviders.InMemory, Service<DemandsConfiguration>.GetInstance().DemandsConnectionString!.Provider);
        Assert.Contains(services, x => x.ServiceType == typeof(IDocumentTrigger) && x.ImplementationType == typeof(EndApprovementDocumentTrigger));
    }

    /// <summary>
    /// The full name of the dependency that the service cannot be built without, or null when it
    /// resolves.
    /// </summary>
    private static string MissingDependency(IServiceProvider provider, Type serviceType)
    {
        try
        {
            // ToList forces every registered implementation of the type to be constructed.
            provider.GetServices(serviceType).ToList();
            return null;
        }
        catch (InvalidOperationException e) when (e.Message.StartsWith("Unable to resolve service for type '"))
        {
            // Index 1 is the text between the first pair of quotes, for example "A.B" from "Unable
            // to resolve service for type 'A.B' while attempting to activate 'C'.".
            return e.Message.Split('\'')[1];
        }
    }

    /// <summary>
    /// Returns the first match among the assemblies loaded so far, or null when none of them
    /// defines the name.
    /// </summary>
    private static Type FindType(string fullName) =>
        AppDomain.CurrentDomain.GetAssemblies().Select(x => x.GetType(fullName)).FirstOrDefault(x => x != null);

    [Fact]
    public void Plugin_module_registers_the_add_on_assembly_types()
    {
        var services = new ServiceCollection();
        // AddOnModule is declared in the test assembly, so scanning its assembly finds
        // AddOnTypeConfiguration.
        new AddOnModule(Configuration()).RegisterServices(services);

        Assert.Contains(services, x => x.ServiceType == typeof(IDocumentTypeConfiguration) && x.ImplementationType == typeof(AddOnTypeConfiguration));
        Assert.Equal(typeof(AddOnModule).Assembly, ((AddOnModule.Marker)services.Single(x => x.ServiceType == typeof(AddOnModule.Marker)).ImplementationInstance!).Assembly);
        // The plugin module registers only its own assembly's types, not the core document
        // triggers.
        Assert.DoesNotContain(services, x => x.ImplementationType == typeof(EndApprovementDocumentTrigger));
    }

    private sealed class AddOnModule(IConfiguration configuration) : PluginDomainModule(configuration)
    {
        public sealed class Marker(Assembly assembly)
        {
            public Assembly Assembly { get; } = assembly;
        }

        /// <summary>
        /// Records the assembly the base class passes in, so the test can compare it with
        /// AddOnModule's own assembly.
        /// </summary>
        protected override void RegisterServices(IServiceCollection services, Assembly assembly) =>
            services.AddSingleton(new Marker(assembly));
    }

    private sealed class AddOnTypeConfiguration : IDocumentTypeConfiguration
    {
        public void Configure(DocumentType documentType) => documentType.Name += " (дополнение)";
    }
}

/*
 * Registers types found by reflection in a given assembly with the dependency injection container,
 * and reads named configuration sections. AddInfrastructureServices runs each scan in turn. The
 * scans shown pick non-abstract types that implement a contract. They register them as singletons,
 * except migration patches, which are transient. Migration patches and declension rules are also
 * searched for in the assembly that defines their contract.
 */
using System.Reflection;
using Demands.Application.Extensions;
using Demands.Core.Converters;
using Demands.Infrastructure.DataSeeding;
using Demands.Infrastructure.Patches;
using Demands.Infrastructure.Search.Documents.Components;
using Demands.Infrastructure.Search.Documents.Customization;
using Demands.Services.LanguageUtils.Declensions.DeclensionRules;
using Demands.Services.Public.Extensions;
using Demands.Storage;
using Demands.Storage.Patches;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Solo.Toolbox.Configurations;

namespace Demands.Infrastructure.Public.Extensions;

public static class ServiceCollectionExtensions
{
    public static void AddInfrastructureServices(this IServiceCollection self, Assembly assembly)
    {
        self.AddTokenDefinitionCustomizers(assembly);
        self.AddComponentDefinitions(assembly);
        self.AddJobSchedulers(assembly);
        self.AddDocumentFieldConverterProviders(assembly);
        self.AddRegistryNumberComponentTypes(assembly);
        self.AddDataSeeders(assembly);
        self.AddMigrationPatches(assembly);
        self.AddDeclensionRules(assembly);
        self.AddDocumentXmlFactories(assembly);
        self.AddConverters(assembly);
    }

    internal static void AddTokenDefinitionCustomizers(this IServiceCollection self, Assembly assembly)
    {
        var contractType = typeof(TokenDefinitionCustomizer);
        assembly.GetTypes()
                .Where(x => contractType.IsAssignableFrom(x))
                .Where(x => !x.IsAbstract)
                .ForEach(x =>
                {
                    // Each type is registered under the contract, so all customizers can be
                    // enumerated, and also under itself. The two descriptors produce two separate
                    // singleton instances.
                    self.Add(new ServiceDescriptor(contractType, x, ServiceLifetime.Singleton));
                    self.Add(new ServiceDescriptor(x, x, ServiceLifetime.Singleton));
                });
    }

    internal static void AddComponentDefinitions(this IServiceCollection self, Assembly assembly)
    {
        var contractType = typeof(IDocumentComponentDefinition);
        // IsAssignableFrom also matches types that reach the contract through a base class. The
        // abstract filter drops the contract interface itself.
        assembly.GetTypes()
                .Where(x => contractType.IsAssignableFrom(x))
                .Where(x => !x.IsAbstract)
                .ForEach(x => { self.Add(new ServiceDescriptor(contractType, x, ServiceLifetime.Singleton)); });
    }

    internal static void AddDataSeeders(this IServiceCollection services, Assembly assembly)
    {
        var contractType = typeof(ISeedLoader<>);
        // A class implementing ISeedLoader<A> and ISeedLoader<B> gets two registrations, one for
        // each closed interface. Rebuilding the type from its generic argument yields that same
        // closed interface.
        assembly.GetTypes()
                .Where(t => t is { IsClass: true, IsAbstract: false })
                .SelectMany(t => t.GetInterfaces()
                                  .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == contractType)
                                  .Select(i => new
                                  {
                                      Service = contractType.MakeGenericType(i.GenericTypeArguments[0]),
                                      Implementation = t
                                  }))
                .ForEach(x => services.AddSingleton(x.Service, x.Implementation));
    }

    internal static void AddMigrationPatches(this IServiceCollection self, Assembly assembly)
    {
        var contractType = typeof(IDocumentMigrationPatch);
        // GetInterfaces also returns interfaces inherited through base classes, so subclasses of
        // abstract patch bases are found.
        assembly.GetTypes().Concat(contractType.Assembly.GetTypes())
                .Where(x => x.GetInterfaces().Contains(contractType))
                .Where(x => !x.IsAbstract)
                .ForEach(x =>
                {
                    // Transient lifetime gives a new patch instance on each resolution.
                    self.Add(new ServiceDescriptor(contractType, x, ServiceLifetime.Transient));
                });
    }

    internal static void AddDeclensionRules(this IServiceCollection self, Assembly assembly)
    {
        var contractType = typeof(IDeclensionRule);
        assembly.GetTypes().Concat(contractType.Assembly.GetTypes())
                .Where(x => x.GetInterfaces().Contains(contractType))
                .Where(x => !x.IsAbstract)
                .ForEach(x =>
                {
                    // Registered under the contract and under the concrete type, as with token
                    // customizers.
                    self.Add(new ServiceDescriptor(contractType, x, ServiceLifetime.Singleton));
                    self.Add(new ServiceDescriptor(x, x, ServiceLifetime.Singleton));
                });
    }

    /// <summary>
    /// Получает именной конфиг
    /// </summary>
    public static TConfig GetCustomConfig<TConfig>(this IConfiguration config)
        where TConfig : ICustomConfiguration, new()
    {
        // If the section is missing, the new instance keeps its default values.
        var instance = new TConfig();
        config.Bind(GetKey(typeof(TConfig)), instance);
        return instance;
    }

    private static string GetKey(Type configType)
    {
        var attrs = configType.GetCustomAttributes(typeof(ConfigurationAttribute), true);
        // The key comes from the first ConfigurationAttribute, inherited ones included. Otherwise
        // every "Configuration" in the type name is removed, so MailConfiguration binds the
        // section "Mail".
        return attrs.Length == 0
            ? configType.Name.Replace("Configuration", "")
            : (attrs.First() as ConfigurationAttribute)?.Key;
    }
}

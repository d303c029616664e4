using Demands.Common;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;
using Demands.Services.Public.Extensions;

namespace Solo.Plugin.Module;

/// <summary>
/// Abstract base class for domain-specific module implementations.
/// Extends <see cref="DllModule"/> to provide domain-specific service registrations
/// such as document type factories, document actions, triggers, and templates.
/// </summary>
public abstract class PluginDomainModule : DllModule
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PluginDomainModule"/> class.
    /// </summary>
    /// <param name="configuration">Application configuration settings.</param>
    protected PluginDomainModule(IConfiguration configuration) : base(configuration)
    {
    }

    /// <summary>
    /// Registers all domain-related services from the current assembly, including:
    /// document type factories, note sticker factories, document actions, document triggers,
    /// document type configurations, and document templates.
    /// Override <see cref="RegisterServices(IServiceCollection, Assembly)"/> to add additional service registrations.
    /// </summary>
    /// <param name="services">The service collection to add registrations to.</param>
    public sealed override void RegisterServices(IServiceCollection services)
    {
        // GetType() returns the runtime type, so this is the derived module's assembly, not the
        // one holding this base class; scanning therefore finds only the concrete module's own
        // types.
        var hostingAssembly = GetType().Assembly;

        // Register all document type factories, note sticker factories, actions, triggers, configurations, and templates.
        services.AddDocumentTypeFactories(hostingAssembly);
        // Each scan receives the same assembly; a type matching more than one category is
        // registered once per matching scan.
        services.AddNoteStickersFactories(hostingAssembly);
        services.AddDocumentActions(hostingAssembly);
        services.AddDocumentTriggers(hostingAssembly);
        services.AddDocumentTypeConfigurations(hostingAssembly);
        services.AddDocumentTemplates(hostingAssembly);

        // Runs after the built-in scans, so any registration added here is appended later and, for
        // single-service resolution, wins over a scanned one for the same service type.
        RegisterServices(services, hostingAssembly);
    }

    /// <summary>
    /// When overridden in a derived class, registers additional services specific to the derived domain module.
    /// </summary>
    /// <param name="services">The service collection to add registrations to.</param>
    /// <param name="assembly">The assembly containing the domain-specific implementations.</param>
    protected virtual void RegisterServices(IServiceCollection services, Assembly assembly)
    {
    }
}

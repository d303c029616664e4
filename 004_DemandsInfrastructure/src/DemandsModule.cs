using System.Reflection;
using Demands.Application;
using Demands.Application.Requests;
using Demands.Application.View;
using Demands.Common;
using Demands.Core;
using Demands.Core.Converters;
using Demands.Core.Model;
using Demands.Infrastructure.Public.Extensions;
using Demands.Printing.DinkToDPF;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.Jobs;
using Demands.Services.LanguageUtils;
using Demands.Services.Licensing;
using Demands.Services.DocumentParts;
using Demands.Services.OrgStructure;
using Demands.Services.Profiles;
using Demands.Services.Public;
using Demands.Services.Public.Extensions;
using Demands.Services.Registries;
using Demands.Services.Search;
using Demands.Services.Xml;
using Demands.Services.Templates;
using Demands.Storage;
using Ganss.Xss;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using OrgStructure;
using Solo.Toolbox.Configurations;

namespace Demands.Infrastructure;

/// <summary>
/// The program's own composition root: the one module the host loads. It registers the services of
/// every part (the parts' own scans over each part's assembly, the implementations of the central
/// interfaces, the configuration objects), and <see cref="Start"/> points the static service
/// locator at the provider the host builds.
/// </summary>
public class DemandsModule(IConfiguration configuration) : DllModule(configuration)
{
    private static readonly AsyncLocal<IServiceProvider> CurrentOperation = new();

    private static IServiceProvider _root;

    /// <summary>
    /// The assemblies of the parts, scanned for actions, triggers, factories, templates, schedulers...
    /// </summary>
    public static IReadOnlyList<Assembly> PartAssemblies { get; } =
    [
        typeof(DemandsConfiguration).Assembly,
        typeof(Storage.ServiceCollectionExtensions).Assembly,
        typeof(BaseService).Assembly,
        typeof(HtmlToPdfConverter).Assembly,
        typeof(RequestResolver).Assembly,
        typeof(Services.OrgStructure.ServiceCollectionExtensions).Assembly,
        typeof(Core.Converters.View.EnumValueViewDTOAutomapperConfiguration<>).Assembly,
        typeof(Templates.Models.StartupLayout).Assembly,
        typeof(DemandsModule).Assembly
    ];

    public override void RegisterServices(IServiceCollection services)
    {
        var demandsConfiguration = Configuration.Get<DemandsConfiguration>() ?? new DemandsConfiguration();
        services.AddSingleton(demandsConfiguration);
        AddCustomConfigurations(services);

        services.AddLogging();
        services.TryAddSingleton<IJsonSerializer, TextJsonSerializer>();

        services.AddStorage(demandsConfiguration);
        services.AddOrgStructureServices((Core.Configurations.OrgStructureConfiguration)services
            .Single(x => x.ServiceType == typeof(Core.Configurations.OrgStructureConfiguration)).ImplementationInstance);

        services.AddInfrastructure();
        foreach (var assembly in PartAssemblies)
        {
            services.AddInfrastructureServices(assembly);
            services.AddDocumentTypeFactories(assembly);
            services.AddNoteStickersFactories(assembly);
            services.AddDocumentActions(assembly);
            services.AddDocumentTriggers(assembly);
            services.AddDocumentTypeConfigurations(assembly);
            services.AddDocumentTemplates(assembly);
        }

        // The central interfaces' implementations that the scans do not reach.
        services.TryAddSingleton<IHtmlToPdfConverter, HtmlToPdfConverter>();
        services.TryAddSingleton<IDocumentCommandTypeNameResolver, DefaultDocumentCommandTypeNameResolver>();
        services.TryAddSingleton<IImpersonationProvider, ImpersonationProvider>();
        services.TryAddSingleton<ISectionFactory, SectionFactory>();
        services.TryAddSingleton<IRequestResolver, RequestResolver>();
        services.TryAddSingleton<IDocumentRequestResolver, DocumentRequestResolver>();
        services.TryAddScoped<IDiscussionService, DiscussionService>();
        services.TryAddSingleton<RequestPipelineResolver>();
        services.TryAddSingleton<IDocumentCommandDraftService, DocumentCommandDraftService>();

        // Registries and numbers, document XML, attachments, text diff, pending jobs.
        services.TryAddSingleton<IRegistryCache, RegistryCache>();
        services.TryAddSingleton<IRegistryService, RegistryService>();
        services.TryAddSingleton<DocumentNumberProvider>();
        services.TryAddSingleton<IDocumentXmlFactoryResolver, DocumentXmlFactoryResolver>();
        services.TryAddSingleton<ITextDiffService, TextDiffService>();
        services.TryAddSingleton<IFileConverter, FileConverter>();
        services.TryAddSingleton<IScratchOverlayService, ScratchOverlayService>();
        services.TryAddSingleton<IAttachmentVerifier, AttachmentVerifier>();
        services.TryAddSingleton<ScratchService>();
        services.TryAddSingleton<IAttachmentService, AttachmentService>();
        services.TryAddScoped<IJobService, JobService>();
        services.TryAddSingleton<IExternalNotificationServiceProvider, ExternalNotificationServiceProvider>();

        // Document engine: commands run through the types' actions and triggers; the types built by the factories.
        services.TryAddSingleton<IDocumentService, DocumentService>();
        services.TryAddSingleton<Services.Types.IDocumentTypeProvider, Services.Types.DocumentTypeProvider>();
        services.TryAddSingleton<Core.Data.Interfaces.ProfileHistoryPatchService>();

        // Printing: the print templates (Razor views of 008) rendered to HTML and PDF, PDF files, watermarks.
        services.TryAddSingleton<DocumentPartResolver>();
        services.TryAddTransient<ApprovementListTemplate>();
        services.TryAddSingleton<Templates.RazorViewRenderer>();
        services.TryAddSingleton<ITemplateRenderer, Templates.TemplateRenderer>();
        services.TryAddSingleton<IDocumentTemplateService, Templates.DocumentTemplateService>();
        services.TryAddSingleton<IPdfService, PdfService>();
        services.TryAddSingleton<IWatermarkOverlayService, WatermarkOverlayService>();

        // Users, profiles and membership; the licence stand-in.
        services.TryAddScoped<IUserService, UserService>();
        services.TryAddSingleton<IProfileService, ProfileService>();
        services.TryAddSingleton<IProfileContextService, ProfileContextService>();
        services.TryAddSingleton<IDocumentMembershipService, DocumentMembershipService>();
        services.AddMemoryCache();
        services.TryAddSingleton<SectionCache>();
        services.TryAddSingleton<ICounterUpdateService, CounterUpdateService>();
        services.TryAddSingleton<IWorkCalendarService, WorkCalendarService>();
        services.TryAddSingleton<ITokenGroupComparerProvider, TokenGroupComparerProvider>();
        services.TryAddSingleton<UserSettingsCache>();
        // The licence stand-in always stands: it is added after anything registered before it.
        services.AddSingleton<ILicenseStatus, LicenseStatus>();

        // 001 Application: the requests with their handlers and pipelines; the view and public services (View,
        // Public/View, Public/Api: *Service) by their class and their interfaces, the contractors' catalog, the
        // order of the types to create.
        services.AddApplicationServices(typeof(RequestResolver).Assembly);
        foreach (var type in typeof(RequestResolver).Assembly.GetTypes().Where(x => x is { IsClass: true, IsAbstract: false, IsGenericTypeDefinition: false }
                     && x.Name.EndsWith("Service") && x.Namespace is "Demands.Application.View" or "Demands.Application.Public.View" or "Demands.Application.Public.Api"))
        {
            services.TryAddScoped(type);
            type.GetInterfaces().Where(x => x.Namespace?.StartsWith("Demands.Application") == true)
                .ForEach(x => services.TryAddScoped(x, sp => sp.GetRequiredService(type)));
        }
        services.TryAddSingleton<ICatalogService<Core.Model.Contractors.Contractor>, ContractorCatalogService>();
        services.TryAddSingleton<IComparer<Core.Model.DocumentTypes.DocumentType>, DocumentTypeCategoryComparer>();

        // Search and admin: the document search service; the admin view service and the mail and HTTP clients it uses.
        services.TryAddScoped<DocumentSearchService>();
        services.TryAddScoped<AdminViewService>();
        services.TryAddSingleton<IEmailService, EmailService>();
        services.AddHttpClient();

        // Declension, gender endings, activity texts, note stickers, post names, document links.
        services.TryAddSingleton<Services.LanguageUtils.Declensions.IDeclensionService, Services.LanguageUtils.Declensions.DeclensionService>();
        services.TryAddSingleton<Services.LanguageUtils.IGenderService, Services.LanguageUtils.GenderService>();
        services.TryAddSingleton<Services.LanguageUtils.IActivityTextEngine, Services.LanguageUtils.ActivityTextEngine>();
        services.TryAddSingleton<Services.NoteStickers.INoteStickerService, Services.NoteStickers.NoteStickerService>();
        services.TryAddSingleton<Services.PostNames.IPostNameService, Services.PostNames.PostNameService>();
        services.TryAddSingleton<IDocumentTextFormatter, DocumentTextFormatter>();

        // 007 document types: the list builders each type factory fills (one each), and the document profile service
        services.TryAddTransient<Services.Types.DocumentTypeActionListBuilder>();
        services.TryAddTransient<Services.Types.DocumentTypeTriggerListBuilder>();
        services.TryAddSingleton<DocumentMiscService>();

        // Converters (003): the model's converters by name (every part's converter classes come with AddInfrastructureServices), the registry that finds them by mark, the field service.
        services.AddModelConverters();
        services.TryAddSingleton(x => new DTOConverter(x.GetServices<IDTOConverter>()));
        services.TryAddSingleton<IDocumentFieldService, DocumentFieldService>();
        services.TryAddSingleton<IHtmlSanitizer>(new HtmlSanitizer());

        // Document type configuration: the control factories of its settings form, one a configuration view type.
        services.TryAddEnumerable(ServiceDescriptor.Singleton<Application.View.DTO.DocumentTypeConfigurations.IDocumentTypeConfigurationControlFactory,
            Application.View.DTO.DocumentTypeConfigurations.DocumentTypeConfigurationControlFactory>());
    }

    /// <summary>
    /// Every configuration class of the parts (<see cref="ICustomConfiguration"/>), bound from its
    /// section by <see cref="Public.Extensions.ServiceCollectionExtensions.GetCustomConfig{TConfig}"/> and registered as
    /// one instance.
    /// </summary>
    private void AddCustomConfigurations(IServiceCollection services)
    {
        var getCustomConfig = typeof(Public.Extensions.ServiceCollectionExtensions).GetMethod(nameof(Public.Extensions.ServiceCollectionExtensions.GetCustomConfig))!;
        PartAssemblies.SelectMany(x => x.GetTypes())
            .Where(x => x is { IsClass: true, IsAbstract: false, IsGenericTypeDefinition: false })
            .Where(x => typeof(ICustomConfiguration).IsAssignableFrom(x) && x.GetConstructor(Type.EmptyTypes) != null)
            .ForEach(x => services.TryAdd(new ServiceDescriptor(x, getCustomConfig.MakeGenericMethod(x).Invoke(null, [Configuration])!)));
    }

    /// <summary>
    /// What the host calls once the provider is built: the mapper is built from every registered
    /// mapping configuration, the service locator answers from it (from the
    /// current operation's scope inside <see cref="BeginOperation"/>), the org-structure stand-in
    /// reads the configured data file, the organization view is built, the search indexes open, the
    /// seed data is seeded and the recurring jobs are scheduled. Dispose the returned job server to
    /// stop running jobs.
    /// </summary>
    public static IDisposable Start(IServiceProvider provider)
    {
        _root = provider;
        Mapper.Initialize(cfg => provider.GetServices<IAutomapperConfiguration>().ForEach(x => x.Configure(cfg)));
        Common.Service.GetInstance = type => (CurrentOperation.Value ?? _root).GetRequiredService(type);
        Common.Service.GetInstances = type => (CurrentOperation.Value ?? _root).GetServices(type);

        var orgStructureConfiguration = provider.GetRequiredService<Core.Configurations.OrgStructureConfiguration>();
        if (!string.IsNullOrEmpty(orgStructureConfiguration.FakeOrganizationJSONFilePath))
        {
            OrgStructureApi.DataFile = orgStructureConfiguration.FakeOrganizationJSONFilePath;
        }

        provider.GetRequiredService<DemandsOrganizationView>();
        provider.GetRequiredService<UserSettingsCache>().Initialize(CancellationToken.None).GetAwaiter().GetResult();

        using (BeginOperation(provider, WellKnownApplication.Demands))
        {
            // A job runs as an operation of its own, not in this one, which ends here.
            return provider.StartInfrastructure(x => BeginOperation(x, WellKnownApplication.Demands)).GetAwaiter().GetResult();
        }
    }

    /// <summary>
    /// One operation (request) of the host: its own service scope, which the locator answers from,
    /// and its own business transaction context, initialized for the client application. Dispose it
    /// when the operation ends.
    /// </summary>
    public static IServiceScope BeginOperation(IServiceProvider provider, WellKnownApplication application)
    {
        var scope = provider.CreateScope();
        var outerOperation = CurrentOperation.Value;
        CurrentOperation.Value = scope.ServiceProvider;
        var transaction = StaticBusinessTransactionContext.Begin();
        BussinessTransactionContext.Initialize(application);
        return new Operation(scope, () =>
        {
            transaction.Dispose();
            CurrentOperation.Value = outerOperation;
        });
    }

    private sealed class Operation(IServiceScope scope, Action end) : IServiceScope
    {
        public IServiceProvider ServiceProvider => scope.ServiceProvider;

        public void Dispose()
        {
            end();
            scope.Dispose();
        }
    }
}

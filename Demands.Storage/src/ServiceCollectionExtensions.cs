/*
 * Registers the storage layer with dependency injection. AddStorage checks that the Demands
 * connection names the in-memory provider, then registers the in-memory data services, the
 * configuration, the business transaction context and the Hangfire clients. Every data service is
 * a singleton sharing one InMemoryDatabase, so stored data lives as long as the container and what
 * one service saves, the others read.
 */
using Demands.Core;
using Demands.Core.Data.Interfaces;
using Demands.Storage.InMemory;
using Hangfire;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Demands.Storage;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Registers the data services of the provider that ConnectionStrings["Demands"] names, with
    /// the business transaction context (its values flow with each operation begun by
    /// StaticBusinessTransactionContext.Begin) and the Hangfire clients that saved jobs are handed
    /// to (over JobStorage.Current).
    /// </summary>
    public static void AddStorage(this IServiceCollection self, DemandsConfiguration configuration)
    {
        var connection = configuration.DemandsConnectionString;
        // A missing connection string or any other provider throws NotSupportedException before
        // anything is registered.
        if (connection == null || !connection.ProviderIs(WellKnownDatabaseProviders.InMemory))
        {
            throw new NotSupportedException($"Провайдер базы данных \"{connection?.Provider}\" не поддерживается");
        }

        self.AddInMemoryStorage();
        // TryAdd leaves in place any registration the host made earlier.
        self.TryAddSingleton(configuration);
        self.TryAddSingleton<IBusinessTransactionContext, StaticBusinessTransactionContext>();
        self.TryAddSingleton<IBackgroundJobClient>(_ => new BackgroundJobClient());
        self.TryAddSingleton<IRecurringJobManager>(_ => new RecurringJobManager());
    }

    internal static void AddInMemoryStorage(this IServiceCollection self)
    {
        // These use plain AddSingleton rather than TryAdd, so calling this twice adds a second
        // set, and resolving a single service then takes the latest.
        self.AddSingleton<InMemoryDatabase>();
        self.AddSingleton<IChangeDataService, InMemoryChangeDataService>();
        self.AddSingleton<IDocumentDataService, InMemoryDocumentDataService>();
        self.AddSingleton<IDocumentNumberDataService, InMemoryDocumentNumberDataService>();
        self.AddSingleton<IDiscussionDataService, InMemoryDiscussionDataService>();
        self.AddSingleton<IFileDataService, InMemoryFileDataService>();
        self.AddSingleton<IProfileHistoryDataService, InMemoryProfileHistoryDataService>();
        self.AddSingleton<IRegistryDataService, InMemoryRegistryDataService>();
        self.AddSingleton<ISectionDataService, InMemorySectionDataService>();
        self.AddSingleton<ISearchQueryDataService, InMemorySearchQueryDataService>();
        self.AddSingleton<ITagDataService, InMemoryTagDataService>();
        self.AddSingleton<IUserSettingsDataService, InMemoryUserSettingsDataService>();
        self.AddSingleton<IDeclensionDataService, InMemoryDeclensionDataService>();
        self.AddSingleton<IDocumentTypeConfigurationDataService, InMemoryDocumentTypeConfigurationDataService>();
    }
}

using Demands.Core;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Infrastructure.DataSeeding;
using Demands.Infrastructure.Jobs;
using Demands.Infrastructure.Search;
using Demands.Infrastructure.Search.Documents;
using Demands.Infrastructure.Search.Documents.Components;
using Demands.Services;
using Demands.Services.Search;
using Hangfire;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Salazki.SearchEngine;

namespace Demands.Infrastructure.Public.Extensions;

/// <summary>
/// Entry points for the composition root: AddInfrastructure at registration (beside
/// AddInfrastructureServices for each scanned assembly), StartInfrastructure once the provider is
/// built.
/// </summary>
public static class InfrastructureExtensions
{
    /// <summary>
    /// Registers the search engine over the in-memory index, the token factory and the seeding.
    /// The document definition is built from every registered IDocumentComponentDefinition.
    /// </summary>
    public static IServiceCollection AddInfrastructure(this IServiceCollection self)
    {
        self.TryAddSingleton<TokenDefinitionProvider>();
        // The per-user statuses are indexed from the document lists it computes.
        self.TryAddSingleton<DocumentMiscService>();
        self.TryAddSingleton(sp =>
        {
            var definition = new DocumentDefinition<DocumentDetails>();
            sp.GetServices<IDocumentComponentDefinition>().ForEach(x => x.Configure(definition));
            return definition;
        });
        self.TryAddSingleton<ISearchIndexProvider, SearchIndexProvider>();
        self.TryAddSingleton<ITokenFactory, TokenFactory>();
        self.TryAddSingleton<ITokensToQueryConverter, TokensToQueryConverter>();
        self.TryAddSingleton<IDocumentListItemFactory, DocumentListItemFactory>();
        self.TryAddSingleton<ISearchEngine, SearchEngine>();
        self.TryAddTransient<DataSeedRunner>();
        return self;
    }

    /// <summary>
    /// Opens the search indexes, seeds the data of Seed/seed.json, schedules the recurring jobs
    /// and starts the Hangfire server that runs them (dispose it to stop), each job in the scope
    /// beginScope begins.
    /// </summary>
    public static async Task<BackgroundJobServer> StartInfrastructure(this IServiceProvider self, Func<IServiceProvider, IServiceScope>? beginScope = null, CancellationToken ct = default)
    {
        await self.GetRequiredService<ISearchIndexProvider>().InitializeAsync(self.GetRequiredService<DemandsConfiguration>(), ct);
        await self.GetRequiredService<DataSeedRunner>().Seed(ct);
        return RecurringJobRunner.Start(self, beginScope: beginScope);
    }
}

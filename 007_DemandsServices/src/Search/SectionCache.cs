/*
 * Builds and caches per-profile section data in memory. The data includes attention-item ids for
 * document tabs, the unread profile-history ids and suggested queries and token definitions. A
 * static lock keyed by profile id serialises loading and in-place updates for the same profile.
 * Loading runs a document-id search and a scoped data-service query concurrently, then merges both
 * results into the default sections. Callers get freshly converted Section objects, while the
 * cached DTO list stays the single mutable copy.
 */
using Solo.Toolbox.Common;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Demands.Core.Data.DTO.Search;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Search;
using Demands.Services.Extensions;
using Demands.Services.Public;
using Solo.Toolbox.Extensions;

namespace Demands.Services.Search
{
    public class SectionCache: BaseService
    {
        #region Поля

        /// <summary>
        /// The lock is static, so every SectionCache instance shares it. Different profiles do not
        /// block each other.
        /// </summary>
        private static readonly KeyLock<Guid> SectionsByProfileLock = new KeyLock<Guid>();
        private IMemoryCache _cache;
        private readonly ISearchEngine _searchEngine;
        private readonly IServiceScopeFactory _scopeFactory;
        private readonly ISectionFactory _sectionFactory;
        private readonly SectionCacheConfiguration _config;
        #endregion

        public SectionCache(IMemoryCache cache, ISearchEngine searchEngine, IServiceScopeFactory scopeFactory, ISectionFactory sectionFactory, SectionCacheConfiguration config)
        {
            _cache = cache;
            _searchEngine = searchEngine;
            _scopeFactory = scopeFactory;
            _sectionFactory = sectionFactory;
            _config = config;
        }

        public async Task<List<Section>> Get(AggregatedProfile profile, CancellationToken ct)
        {
            var sections = _cache.Get<List<SectionDataDTO>>(GetCacheKey(profile.Id));
            if (sections == null)
            {
                try
                {
                    await SectionsByProfileLock.EnterLock(profile.Id);
                    // The cache is checked again after acquiring the lock. A caller that waited
                    // while another loaded the same profile reuses that result instead of loading
                    // again.
                    sections = _cache.Get<List<SectionDataDTO>>(GetCacheKey(profile.Id));
                    if (sections == null)
                    {
                        sections = await Load(profile, ct);
                        // Without a configured expiry, the entry never expires and is marked
                        // NeverRemove. With one, it gets High priority and expires that many
                        // minutes from now (UTC).
                        _cache.Set(GetCacheKey(profile.Id), sections, new MemoryCacheEntryOptions()
                        {
                            Priority = _config.AbsoluteExpirationMinutes == null ? CacheItemPriority.NeverRemove : CacheItemPriority.High,
                            AbsoluteExpiration = _config.AbsoluteExpirationMinutes == null ? null : DateTimeOffset.UtcNow.AddMinutes((double)_config.AbsoluteExpirationMinutes)
                        });
                    }
                }
                finally
                {
                    SectionsByProfileLock.ExitLock(profile.Id);
                }
            }

            // Each call converts the cached DTOs, so every caller gets its own Section list.
            return sections.Select(x => x.FromDataDTO()).ToList();
        }

        /// <summary>
        /// Mutates the cached list in place under the same per-profile lock used by Get. Returns
        /// false, without loading, when nothing is cached for the profile.
        /// </summary>
        public async Task<bool> Update(AggregatedProfile profile, Action<List<SectionDataDTO>> update)
        {
            try
            {
                await SectionsByProfileLock.EnterLock(profile.Id);
                var sections = _cache.Get<List<SectionDataDTO>>(GetCacheKey(profile.Id));
                if (sections == null)
                {
                    return false;
                }
                update(sections);
                return true;
            }
            finally
            {
                SectionsByProfileLock.ExitLock(profile.Id);
            }
        }

        private async Task<List<SectionDataDTO>> Load(AggregatedProfile profile, CancellationToken ct)
        {
            var sections = _sectionFactory.CreateDefault(profile.MainProfile).Select(x => x.ToDataDTO()).ToList();
            // Only document tabs whose counter strategy is AttentionItems get ids. The order of
            // this list must match the order of the search results used below.
            var documentTabs = sections.SelectMany(x => x.Tabs).Where(x => x.Content == TabContent.Documents).Where(x=>x.CounterStrategy == TabCounterStrategy.AttentionItems).ToList();
            var tabsTokens = documentTabs.Select(x => x.Tokens.ToArray());
            // This task is started but not awaited yet, so it runs alongside the data-service
            // calls.
            var documentTabsCountersTask = _searchEngine.SearchDocumentIds(tabsTokens, profile.GetHolders(), ct);

            //Список выполняемых задач, которые можно объединить в одну и выполнить только ее.
            var getTask = GetSuggestsAndUnreadProfileHistoryCount(profile);

            await Task.WhenAll(documentTabsCountersTask, getTask);

            (var suggestsTemp, var unreadProfileHistoryIds) = getTask.Result;

            // ToDictionary throws if two suggestion entries share an Id. Sections with no matching
            // entry keep their default suggestions.
            var suggestsMap = suggestsTemp.ToDictionary(x => x.Id, x => x);
            sections.ForEach(x => 
            {
                var suggest = suggestsMap.GetOrDefault(x.Id);
                if (suggest != null)
                {
                    x.SuggestedSearchQueriesIds = suggest.SuggestedSearchQueriesIds;
                    x.SuggestedTokenDefinitions = suggest.SuggestedTokenDefinitions;
                }
            });

            var documentTabsCounters = documentTabsCountersTask.Result;
            documentTabs.Select((x, index) => (x, index)).ForEach(x =>
            {
                // Results are matched to tabs by position. The first result array goes to the
                // first tab from the filtered list, and so on.
                x.x.AttentionItemIds = documentTabsCounters[x.index].ToHashSet();
            });

            // Single throws unless exactly one profile-history section, with exactly one
            // unread-history tab, exists in the default sections.
            sections.Single(x => x.Id == WellKnownSection.ProfileHistory.Id).Tabs.Single(x => x.Id == WellKnownSection.ProfileHistory.UnreadHistoryTabId).AttentionItemIds = unreadProfileHistoryIds.ToHashSet();

            return sections;
        }

        private async Task<(List<SectionDataDTO> suggests, List<Guid> unreadProfileHistoryIds)> GetSuggestsAndUnreadProfileHistoryCount(AggregatedProfile profile)
        {
            // The data services are resolved from a separate scope that is disposed when this
            // method returns.
            using var scope = _scopeFactory.CreateScope();
            var suggests = await scope.ServiceProvider.GetRequiredService<ISectionDataService>().Get(profile.GetHolders());
            var unreadProfileHistoryIds = await scope.ServiceProvider.GetRequiredService<IProfileHistoryDataService>().GetUnreadIds(profile.MainProfile.RealEmployee.Id);
            return (suggests, unreadProfileHistoryIds);
        }

        private static string GetCacheKey(Guid profileId)
        {
            return $"SectionCache_{profileId}";
        }
    }
}

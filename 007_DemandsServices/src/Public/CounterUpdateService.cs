using System.Collections.Concurrent;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Search;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Search;
using Demands.Services.Extensions;
using Demands.Services.Profiles;
using Demands.Services.Search;
using Solo.Toolbox.Common;

namespace Demands.Services.Public;

/// <summary>
/// Keeps the counters of the cached sections (<see cref="SectionCache"/>) up to date: the unread
/// history tab from the profile history items, the counted document tabs by checking the changed
/// document against each tab's tokens for every aggregated profile that takes part in it. Sections
/// not in the cache are left alone: they are counted afresh when loaded, from the search index, so
/// the document is checked again once the index has taken its change in.
/// </summary>
public class CounterUpdateService(
    SectionCache sectionCache,
    ISearchEngine searchEngine,
    IDocumentDataService documentDataService,
    IProfileService profileService) : ICounterUpdateService
{
    /// <summary>
    /// The appointments that took part in a document before its update, until the update is saved.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, List<Appointment>> _membersBeforeUpdate = new();

    /// <summary>
    /// The appointments that took part in a document before its saved updates, until the index has
    /// taken them in: a section loaded from the index meanwhile may count the document as it was.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, List<Appointment>> _membersBeforeIndexed = new();

    /// <summary>
    /// One recount of a document at a time, each from the details stored when it starts, so that the
    /// last one counts the document as it is (a save's and the index job's recounts may overlap).
    /// </summary>
    private readonly KeyLock<Guid> _recounts = new();

    public void OnBeforeUpdateDocument(DocumentDataDTO document)
    {
        _membersBeforeUpdate[document.Id] = GetMembers(LoadDetails(document.Id));
    }

    public void OnNewDocument(DocumentDataDTO document) => Recount(document.Id);

    public void OnAfterUpdateDocument(DocumentDataDTO document)
    {
        _membersBeforeUpdate.TryRemove(document.Id, out var before);
        _membersBeforeIndexed.AddOrUpdate(document.Id, before ?? [], (_, members) => [.. members, .. before ?? []]);
        Recount(document.Id, before);
    }

    public void OnDocumentIndexed(Guid documentId)
    {
        _membersBeforeIndexed.TryRemove(documentId, out var before);
        Recount(documentId, before);
    }

    public void OnDiscussionChanged(Guid documentId, IEnumerable<DiscussionMessageInfoDataDTO> beforeUpdate, IEnumerable<DiscussionMessageInfoDataDTO> afterUpdate)
    {
        // The read marks and messages are part of the document's details, which are read afresh.
        if (!beforeUpdate.Select(x => (x.Id, x.ReadersEmployeesIds?.Count)).SequenceEqual(afterUpdate.Select(x => (x.Id, x.ReadersEmployeesIds?.Count))))
        {
            Recount(documentId);
        }
    }

    public void OnTagsChanged(Guid documentId, IEnumerable<TagDataDTO> beforeUpdate, IEnumerable<TagDataDTO> afterUpdate)
    {
        if (!beforeUpdate.Select(x => x.Text).Order().SequenceEqual(afterUpdate.Select(x => x.Text).Order()))
        {
            Recount(documentId);
        }
    }

    /// <summary>
    /// An unread item counts in the unread history tab of each aggregated profile of the receiver.
    /// </summary>
    public void OnNewProfileHistoryItem(ProfileHistoryItem historyItem)
    {
        if (historyItem.IsRead != false)
        {
            return;
        }

        UpdateUnreadHistory(historyItem.Receiver.RealEmployee, ids => ids.Add(historyItem.Id));
    }

    public void OnReadProfileHistoryItems(Employee receiverEmployee, IEnumerable<Guid> itemIds)
    {
        if (itemIds == null)
        {
            UpdateUnreadHistory(receiverEmployee, ids => ids.Clear());
            return;
        }

        var read = itemIds.ToHashSet();
        UpdateUnreadHistory(receiverEmployee, ids => ids.ExceptWith(read));
    }

    private void UpdateUnreadHistory(Employee employee, Action<HashSet<Guid>> update)
    {
        foreach (var profile in profileService.GetMyAggregatedProfiles(employee))
        {
            sectionCache.Update(profile, sections => sections
                .Where(x => x.Id == WellKnownSection.ProfileHistory.Id)
                .SelectMany(x => x.Tabs)
                .Where(x => x.Id == WellKnownSection.ProfileHistory.UnreadHistoryTabId)
                .ForEach(x => update(x.AttentionItemIds))).GetAwaiter().GetResult();
        }
    }

    /// <summary>
    /// Checks the document against the counted document tabs of every aggregated profile that takes
    /// part in it now or took part before; a removed document counts nowhere.
    /// </summary>
    private void Recount(Guid documentId, IEnumerable<Appointment> membersBefore = null)
    {
        _recounts.EnterLock(documentId).GetAwaiter().GetResult();
        try
        {
            var details = LoadDetails(documentId);
            var appointments = GetMembers(details).Concat(membersBefore ?? []).DistinctBy(x => x.Id);
            var profiles = appointments.SelectMany(profileService.GetAggregatedProfilesWithMe).DistinctBy(x => x.Id).ToList();
            foreach (var profile in profiles)
            {
                var holders = profile.GetHolders();
                sectionCache.Update(profile, sections => sections
                    .SelectMany(x => x.Tabs)
                    .Where(x => x.Content == TabContent.Documents && x.CounterStrategy == TabCounterStrategy.AttentionItems)
                    .ForEach(tab => Recount(tab, documentId, details, holders))).GetAwaiter().GetResult();
            }
        }
        finally
        {
            _recounts.ExitLock(documentId);
        }
    }

    private void Recount(TabDataDTO tab, Guid documentId, DocumentDetails details, List<Guid> holders)
    {
        if (details?.Document != null && details.Document.State != DocumentState.Removed && searchEngine.Check(details, tab.Tokens, holders))
        {
            tab.AttentionItemIds.Add(documentId);
        }
        else
        {
            tab.AttentionItemIds.Remove(documentId);
        }
    }

    private DocumentDetails LoadDetails(Guid documentId) =>
        documentDataService.GetDetails(documentId).GetAwaiter().GetResult()?.FromDataDTO();

    /// <summary>
    /// The appointments among the document's holders, its author's included.
    /// </summary>
    private static List<Appointment> GetMembers(DocumentDetails details)
    {
        if (details?.Document == null)
        {
            return [];
        }

        return details.Document.GetHolders()
            .Select(x => x.Value switch
            {
                Appointment appointment => appointment,
                Profile profile => profile.Appointment,
                _ => null
            })
            .Where(x => x != null)
            .DistinctBy(x => x.Id)
            .ToList();
    }
}

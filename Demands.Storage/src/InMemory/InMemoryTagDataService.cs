/*
 * Reads tags from the in-memory store, filtering by document and by a set of holder ids. A tag
 * with no holder passes every holder filter.
 */
using Demands.Core.Data.DTO;
using Demands.Core.Data.Interfaces;

namespace Demands.Storage.InMemory;

public class InMemoryTagDataService(InMemoryDatabase database) : ITagDataService
{
    public Task<TagDataDTO> Get(Guid id) =>
        Task.FromResult(database.Read(db => db.All<TagDataDTO>().SingleOrDefault(x => x.Id == id)));

    /// <summary>
    /// Without a holder scope every tag of the document is returned; with one, tags held by others
    /// are left out.
    /// </summary>
    public Task<List<TagDataDTO>> GetByDocument(Guid documentId, IEnumerable<Guid> holderScope = null)
    {
        // A non-null but empty scope keeps only the tags that have no holder.
        var scope = holderScope?.ToHashSet();
        return Task.FromResult(database.Read(db => db.All<TagDataDTO>()
            .Where(x => x.DocumentId == documentId)
            .Where(x => scope == null || x.HolderId == null || scope.Contains(x.HolderId.Value))
            .ToList()));
    }

    /// <summary>
    /// A null or empty term matches every text. Matching, exclusion, de-duplication and ordering
    /// all ignore case, so of "Urgent" and "urgent" only the spelling met first is returned. Paging
    /// applies to the de-duplicated, ordered list.
    /// </summary>
    public Task<List<string>> Search(string term, IEnumerable<Guid> holderScope, IEnumerable<string> excludeValues, int skip, int count, CancellationToken ct)
    {
        var scope = holderScope?.ToHashSet();
        var excluded = (excludeValues ?? []).ToHashSet(StringComparer.OrdinalIgnoreCase);
        return Task.FromResult(database.Read(db => db.All<TagDataDTO>()
            .Where(x => scope == null || x.HolderId == null || scope.Contains(x.HolderId.Value))
            .Select(x => x.Text)
            .Where(x => string.IsNullOrEmpty(term) || x.Contains(term, StringComparison.OrdinalIgnoreCase))
            .Where(x => !excluded.Contains(x))
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .Order(StringComparer.OrdinalIgnoreCase)
            .Skip(skip)
            .Take(count)
            .ToList()));
    }
}

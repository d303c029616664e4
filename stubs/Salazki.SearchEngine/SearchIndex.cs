// Stand-in for the outside Salazki.SearchEngine library: the index, kept in memory.
namespace Salazki.SearchEngine;

/// <summary>
/// Orders search results by the tokens of one definition. Documents without a key come last in
/// either direction.
/// </summary>
public sealed record SearchSort(string Definition, TokenSortField Field = TokenSortField.First, SortDirection Direction = SortDirection.Ascending);

/// <summary>A token and the number of matching documents that carry it.</summary>
public sealed record TokenCount(SearchToken Token, int Count);

public interface ISearchIndex
{
    /// <summary>Adds the document, or replaces its tokens when it is already indexed.</summary>
    void Upsert(Guid documentId, TokensList tokens);

    bool Delete(Guid documentId);

    int Count(Query query);

    /// <summary>
    /// Matching documents, sorted, paged. With definitions given, each entry carries only the
    /// tokens of those definitions.
    /// </summary>
    IReadOnlyList<IDocumentEntry> Search(Query query, SearchSort? sort = null, int skip = 0, int take = int.MaxValue,
        IReadOnlyCollection<string>? definitions = null);

    /// <summary>
    /// The distinct tokens of a definition among matching documents that match the term, the most
    /// frequent first.
    /// </summary>
    IReadOnlyList<TokenCount> GetTokens(Query query, string definition, string? term = null);
}

public sealed class InMemorySearchIndex : ISearchIndex
{
    private readonly object _lock = new();
    private readonly Dictionary<Guid, Entry> _entries = [];
    private readonly Func<string, IReadOnlyList<SearchToken>> _knownTokens;

    /// <param name="knownTokens">The known values of a definition, for TokenSortField.Index.</param>
    public InMemorySearchIndex(Func<string, IReadOnlyList<SearchToken>>? knownTokens = null)
    {
        _knownTokens = knownTokens ?? (_ => []);
    }

    public void Upsert(Guid documentId, TokensList tokens)
    {
        lock (_lock) _entries[documentId] = new Entry(documentId, tokens);
    }

    public bool Delete(Guid documentId)
    {
        lock (_lock) return _entries.Remove(documentId);
    }

    public int Count(Query query) => Find(query).Count;

    public IReadOnlyList<IDocumentEntry> Search(Query query, SearchSort? sort = null, int skip = 0, int take = int.MaxValue,
        IReadOnlyCollection<string>? definitions = null)
    {
        IEnumerable<Entry> found = Find(query).OrderBy(x => x.Id);
        if (sort is not null)
        {
            var keys = found.ToDictionary(x => x.Id, x => GetSortKey(x.Tokens, sort, query));
            found = found.Order(Comparer<Entry>.Create((a, b) => CompareKeys(keys[a.Id], keys[b.Id], sort.Direction)));
        }
        return found
            .Skip(Math.Max(skip, 0))
            .Take(Math.Max(take, 0))
            .Select(x => definitions is null ? x : x with { Tokens = x.Tokens.Only(definitions) })
            .ToList();
    }

    public IReadOnlyList<TokenCount> GetTokens(Query query, string definition, string? term = null)
    {
        var counts = new Dictionary<long, (SearchToken Token, int Count)>();
        foreach (var entry in Find(query))
        {
            foreach (var token in entry.Tokens[definition].DistinctBy(x => x.Id).Where(x => x.MatchesTerm(term)))
            {
                counts[token.Id] = counts.TryGetValue(token.Id, out var seen) ? (seen.Token, seen.Count + 1) : (token, 1);
            }
        }
        return counts.Values
            .OrderByDescending(x => x.Count)
            .ThenBy(x => x.Token, Comparer<SearchToken>.Create(SearchToken.Compare))
            .Select(x => new TokenCount(x.Token, x.Count))
            .ToList();
    }

    private List<Entry> Find(Query query)
    {
        lock (_lock) return _entries.Values.Where(x => query.Matches(x.Tokens)).ToList();
    }

    private SearchToken? GetSortKey(TokensList tokens, SearchSort sort, Query query)
    {
        var own = tokens[sort.Definition];
        if (sort.Field == TokenSortField.Count)
            return new SearchToken(sort.Definition, own.Count, numberValue: own.Count);
        if (own.Count == 0)
            return null;
        var comparer = Comparer<SearchToken>.Create(SearchToken.Compare);
        switch (sort.Field)
        {
            case TokenSortField.First:
                return own[0];
            case TokenSortField.Last:
                return own[^1];
            case TokenSortField.Min:
                return own.Min(comparer);
            case TokenSortField.Max:
                return own.Max(comparer);
            case TokenSortField.Current:
                var asked = query.GetPositiveTokenIds(sort.Definition);
                return own.FirstOrDefault(x => asked.Contains(x.Id)) ?? own[0];
            case TokenSortField.Index:
                var known = _knownTokens(sort.Definition).Select(x => x.Id).ToList();
                var index = known.IndexOf(own[0].Id);
                // Values that are not known follow the known ones.
                var position = index >= 0 ? index : known.Count;
                return new SearchToken(sort.Definition, position, numberValue: position);
            default:
                throw new ArgumentOutOfRangeException(nameof(sort), sort.Field, null);
        }
    }

    private static int CompareKeys(SearchToken? a, SearchToken? b, SortDirection direction)
    {
        if (a is null || b is null)
            return (a is null).CompareTo(b is null);
        var result = SearchToken.Compare(a, b);
        return direction == SortDirection.Descending ? -result : result;
    }

    private sealed record Entry(Guid Id, TokensList Tokens) : IDocumentEntry;
}

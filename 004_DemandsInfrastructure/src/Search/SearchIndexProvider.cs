/*
 * Holds the two search indexes, which InitializeAsync creates; until then both getters throw
 * InvalidOperationException. The ??= assignments make repeated initialization keep the existing
 * indexes and their contents.
 */
using Demands.Core;
using Demands.Core.Model;
using Salazki.SearchEngine;

namespace Demands.Infrastructure.Search;

/// <summary>
/// Keeps both indexes in memory. The known values of the document definition order the
/// TokenSortField.Index sort.
/// </summary>
public class SearchIndexProvider(DocumentDefinition<DocumentDetails> definition) : ISearchIndexProvider
{
	private ISearchIndex? _documentSearchIndex;
	private ISearchIndex? _documentRelationSearchIndex;

	public ISearchIndex DocumentSearchIndex =>
		_documentSearchIndex ?? throw new InvalidOperationException("Поисковые индексы не инициализированы");

	public ISearchIndex DocumentRelationSearchIndex =>
		_documentRelationSearchIndex ?? throw new InvalidOperationException("Поисковые индексы не инициализированы");

	public Task InitializeAsync(DemandsConfiguration config, CancellationToken ct)
	{
		// Only the document index receives the known-token lookup; the relation index is created
		// without one.
		_documentSearchIndex ??= new InMemorySearchIndex(GetKnownTokens);
		_documentRelationSearchIndex ??= new InMemorySearchIndex();
		return Task.CompletedTask;
	}

	/// <summary>
	/// A name unknown to the definition gives an empty list.
	/// </summary>
	private IReadOnlyList<SearchToken> GetKnownTokens(string name) =>
		definition.GetDefinition(name)?.KnownTokens ?? [];
}

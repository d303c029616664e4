/*
 * Exposes the document and document-relation search indexes, plus an async initialization driven
 * by DemandsConfiguration.
 */
using Demands.Core;
using Salazki.SearchEngine;

namespace Demands.Infrastructure.Search;

public interface ISearchIndexProvider
{
	public ISearchIndex DocumentSearchIndex { get; }

	public ISearchIndex DocumentRelationSearchIndex { get; }

	public Task InitializeAsync(DemandsConfiguration config, CancellationToken ct);
}

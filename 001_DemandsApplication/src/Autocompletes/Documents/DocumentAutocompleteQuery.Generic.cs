using System.Collections.Generic;
using System.Linq;

using Demands.Core.Model;

namespace Demands.Application.Autocompletes.Documents;

/// <summary>
/// Documents are ranked by relevance score. The typed term is not applied here again, as the source
/// already filtered by it.
/// </summary>
public abstract class DocumentAutocompleteQuery<TDocumentInfo> : EntityAutocompleteQuery<TDocumentInfo>
	where TDocumentInfo : DocumentInfo
{
	/// <summary>
	/// Descending, so the best matches come first, as in the appointment lookups.
	/// </summary>
	protected override IOrderedEnumerable<AutocompleteItem<TDocumentInfo>> ApplyOrder(IEnumerable<AutocompleteItem<TDocumentInfo>> query) =>
		query.OrderByDescending(x => x.RelevanceScore);

	protected override IEnumerable<AutocompleteItem<TDocumentInfo>> ApplyTermToEntity(
		IEnumerable<AutocompleteItem<TDocumentInfo>> query) => query;
}

/*
 * Implements document search over the document index. Writes go through Upsert, Update and Delete,
 * which turn details into tokens through the document definition. Every read (search, count, id
 * sets, suggestions and single-document checks) builds its filter with GetQuery. GetQuery expands
 * user-status tokens into one token per holder and ANDs the result with the holder restriction.
 * Suggested token groups are post-processed by per-definition customizers, and tag values are
 * filtered by IsSeen. The index is fetched from the provider on each use, so the provider must be
 * initialized before any call.
 */
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Search;
using Demands.Infrastructure.Search.Documents;
using Demands.Infrastructure.Search.Documents.Components;
using Demands.Infrastructure.Search.Documents.Customization;
using Demands.Infrastructure.Search.Extensions;
using Demands.Services;
using Demands.Services.Search;
using Salazki.SearchEngine;
using Query = Salazki.SearchEngine.Query;
using Token = Demands.Core.Model.Search.Token;

namespace Demands.Infrastructure.Search;

/// <summary>
/// Document search over the document index: documents are indexed by the tokens of the registered
/// components, and every query is limited to the documents one of the holders may see.
/// </summary>
public class SearchEngine : ISearchEngine
{
	private readonly ISearchIndexProvider _indexes;
	private readonly DocumentDefinition<DocumentDetails> _definition;
	private readonly ITokensToQueryConverter _queryConverter;
	private readonly IDocumentListItemFactory _listItemFactory;
	private readonly ITokenFactory _tokens;
	/// <summary>
	/// Customizers are keyed by definition name; ToDictionary throws if two customizers target the
	/// same definition.
	/// </summary>
	private readonly Dictionary<string, TokenDefinitionCustomizer> _customizers;
	private readonly TokenDefinitionProvider _tokenDefinitions;

	public SearchEngine(
		ISearchIndexProvider indexes,
		DocumentDefinition<DocumentDetails> definition,
		ITokensToQueryConverter queryConverter,
		IDocumentListItemFactory listItemFactory,
		ITokenFactory tokens,
		IEnumerable<TokenDefinitionCustomizer> customizers,
		TokenDefinitionProvider tokenDefinitions)
	{
		_tokenDefinitions = tokenDefinitions;
		_indexes = indexes;
		_definition = definition;
		_queryConverter = queryConverter;
		_listItemFactory = listItemFactory;
		_tokens = tokens;
		_customizers = customizers.ToDictionary(x => x.Definition.Name);
	}

	/// <summary>
	/// Read on each use, so every call throws while the provider's indexes are not initialized.
	/// </summary>
	private ISearchIndex Index => _indexes.DocumentSearchIndex;

	/// <summary>
	/// The tokens come from the details, not from the index, so a row can be built for a document
	/// that has not been indexed yet.
	/// </summary>
	public DocumentListItem ConvertDocumentToListItem(DocumentDetails details, TokenDefinition sortTokenDefinition, IEnumerable<Guid> holders) =>
		_listItemFactory.Create(details.Id, _definition.GetTokens(details), sortTokenDefinition);

	public DocumentListItem ConvertToDocumentWithTasksListItem(DocumentDetails details, TokenDefinition sortTokenDefinition, IEnumerable<Guid> holders) =>
		_listItemFactory.CreateWithTasks(details.Id, _definition.GetTokens(details), sortTokenDefinition);

	/// <summary>
	/// Runs the same query a search would, including the holder restriction, against one document's
	/// tokens in memory. The answer therefore agrees with whether a search for these holders
	/// returns the document.
	/// </summary>
	public bool Check(DocumentDetails details, IEnumerable<IToken> tokens, IEnumerable<Guid> holders) =>
		GetQuery(tokens, holders).Matches(_definition.GetTokens(details));

	public Task<List<TokenGroup>> SearchTokens(string term, IEnumerable<TokenDefinition> filterDefinitions, IEnumerable<IToken> filterTokens,
		IEnumerable<Guid> holders, int perGroupCount, IComparer<TokenGroup> comparer = null, CancellationToken ct = default)
	{
		// Built once, this query limits every group's values to documents the holders may see.
		var query = GetQuery(filterTokens, holders);
		var groups = new List<TokenGroup>();
		foreach (var definition in filterDefinitions)
		{
			// A definition unknown to the document definition produces no group.
			var info = _definition.GetDefinition(definition.Name);
			if (info is null)
			{
				continue;
			}

			// Text is searched by the words of the term itself; other definitions offer the values
			// that the visible documents carry and the term matches.
			var tokens = info.IsText
				? _tokens.CreateTextTokens(term)
				: Index.GetTokens(query, definition.Name, term).Where(x => IsSeen(definition, x.Token)).Take(perGroupCount)
					.Select(x => ToToken(definition, x.Token)).ToList();
			// The customizer receives the group after the index lookup and may change its tokens.
			// A group that is empty afterwards is dropped.
			var group = new TokenGroup(definition, tokens);
			_customizers.GetValueOrDefault(definition.Name)?.OnSearchTokens(term, group);
			if (group.Tokens.Count > 0)
			{
				groups.Add(group);
			}
		}

		// Without a comparer, the groups keep the order of filterDefinitions.
		if (comparer is not null)
		{
			groups.Sort(comparer);
		}

		return Task.FromResult(groups);
	}

	public Task<List<TokenGroup>> GetSuggestedTokens(IEnumerable<Guid> holders, IEnumerable<IToken> filterTokens, IEnumerable<TokenDefinition> definitions,
		int perGroupCount, CancellationToken ct = default)
	{
		var query = GetQuery(filterTokens, holders);
		var groups = new List<TokenGroup>();
		foreach (var definition in definitions)
		{
			// User status is not stored as a plain token but per holder, so its values come from
			// GetUserStatusTokens.
			if (definition.Name == _tokenDefinitions.DocumentUserStatus.Name)
			{
				// Holders are made distinct because each holder costs one count query per status.
				groups.Add(new TokenGroup(definition, GetUserStatusTokens(query, holders.Distinct().ToList()).Take(perGroupCount).ToList()));
				continue;
			}

			var info = _definition.GetDefinition(definition.Name);
			// Text definitions have no finite set of values to suggest.
			if (info is null || info.IsText)
			{
				continue;
			}

			// Known values come first in their own order, then the values the documents carry.
			var found = Index.GetTokens(query, definition.Name).Select(x => x.Token).Where(x => IsSeen(definition, x));
			// DistinctBy runs before Take, so perGroupCount counts distinct values. For example,
			// known values A and B with documents carrying B and C, and perGroupCount 2, give A
			// and B.
			var tokens = info.KnownTokens.Concat(found)
				.DistinctBy(x => x.Id)
				.Take(perGroupCount)
				.Select(x => ToToken(definition, x))
				.ToList();
			var group = new TokenGroup(definition, tokens);
			// The customizer gets an empty term. Unlike SearchTokens, an empty group is still
			// added here.
			_customizers.GetValueOrDefault(definition.Name)?.OnGetSuggestedTokens(string.Empty, group);
			groups.Add(group);
		}

		return Task.FromResult(groups);
	}

	/// <summary>
	/// The index loads only the definitions the factory reads. The factory then also loads the
	/// stored details for each row.
	/// </summary>
	public Task<List<DocumentListItem>> SearchDocuments(SearchOptions options, CancellationToken ct = default) =>
		Task.FromResult(Search(options, _listItemFactory.GetRequiredTokenDefinitions(options.SortTokenDefinition))
			.Select(x => _listItemFactory.Create(x, options.SortTokenDefinition))
			.ToList());

	public Task<List<DocumentListItem>> GetDocumentsWithTasks(SearchOptions options, CancellationToken ct) =>
		Task.FromResult(Search(options, _listItemFactory.GetWithTasksRequiredTokenDefinitions(options.SortTokenDefinition))
			.Select(x => _listItemFactory.CreateWithTasks(x, options.SortTokenDefinition))
			.ToList());

	/// <summary>
	/// Gives one count per token array, in input order. The holder scope is materialized once
	/// rather than re-enumerated for each batch.
	/// </summary>
	public Task<int[]> CountDocuments(IEnumerable<IToken[]> tokens, IEnumerable<Guid> holderScope, CancellationToken ct = default)
	{
		var holders = holderScope.ToList();
		return Task.FromResult(tokens.Select(x => Index.Count(GetQuery(x, holders))).ToArray());
	}

	public Task<int> CountDocuments(IEnumerable<IToken> tokens, IEnumerable<Guid> holderScope, CancellationToken ct = default) =>
		Task.FromResult(Index.Count(GetQuery(tokens, holderScope)));

	/// <summary>
	/// Each batch yields the ids of its matching documents. The empty definitions list means no
	/// token values are loaded for those entries.
	/// </summary>
	public Task<IReadOnlyList<IReadOnlySet<Guid>>> SearchDocumentIds(IEnumerable<IToken[]> tokenBatches, IEnumerable<Guid> holderScope, CancellationToken ct)
	{
		var holders = holderScope.ToList();
		IReadOnlyList<IReadOnlySet<Guid>> result = tokenBatches
			.Select(x => (IReadOnlySet<Guid>)Index.Search(GetQuery(x, holders), definitions: []).Select(e => e.Id).ToHashSet())
			.ToList();
		return Task.FromResult(result);
	}

	/// <summary>
	/// The index upsert replaces any entry with the same id, so Update is this same operation for a
	/// single document.
	/// </summary>
	public Task Upsert(IEnumerable<DocumentDetails> documents)
	{
		foreach (var document in documents)
		{
			Index.Upsert(document.Id, _definition.GetTokens(document));
		}

		return Task.CompletedTask;
	}

	public Task Update(DocumentDetails document) => Upsert([document]);

	public Task Delete(Guid documentId)
	{
		Index.Delete(documentId);
		return Task.CompletedTask;
	}

	private IReadOnlyList<IDocumentEntry> Search(SearchOptions options, string[] definitions)
	{
		// Without a sort definition the index gets no sort. Otherwise the sort field and direction
		// are mapped to the index's own enums.
		var sort = options.SortTokenDefinition is null
			? null
			: new SearchSort(options.SortTokenDefinition.Name,
				options.SortField.ToSearchEngineTokenSortField(),
				options.SortDirection.ToSearchEngineSortDirection());
		// Skip and Count are passed through unchanged for paging.
		return Index.Search(GetQuery(options.Tokens, options.HolderScope), sort, options.Skip, options.Count, definitions);
	}

	/// <summary>
	/// The tokens' query, limited to the documents any of the holders may see; no holders see
	/// nothing.
	/// </summary>
	private Query GetQuery(IEnumerable<IToken> tokens, IEnumerable<Guid> holderScope)
	{
		// Each holder is made distinct so it contributes one clause.
		var holders = holderScope.Distinct().ToList();
		// The seed is null, so an empty holder list leaves holderQuery null. Otherwise the result
		// is the OR of one Holder clause per holder.
		var holderQuery = holders
			.Select(x => Query.Build(doc => doc[DocumentTokensComponentDefinition.Holder.Name].HasTokenWithId(TokenIds.Of(x))))
			.Aggregate((Query?)null, (q1, q2) => q1 is null ? q2 : q1 | q2);
		// With holders a and b, the result is the tokens' query AND (Holder has a OR Holder has
		// b). With no holders, the tokens' query is ANDed with the negation of a query matching
		// every document.
		return _queryConverter.GetQuery(tokens.SelectMany(x => ForHolders(x, holders))) & (holderQuery ?? !Query.Build(doc => doc.Any));
	}

	/// <summary>
	/// A user status is asked of the holders given: the token becomes one per holder (any of them
	/// having it, or none when negative).
	/// </summary>
	private IEnumerable<IToken> ForHolders(IToken token, IReadOnlyCollection<Guid> holders) =>
		token.Definition == _tokenDefinitions.DocumentUserStatus.Name
			? holders.Select(x => new Token(DocumentUserStatusComponentDefinition.TokenId(x, token.Id), DocumentUserStatusComponentDefinition.HolderStatus, token.IsNegative, token.Text))
			: [token];

	/// <summary>
	/// The user statuses that any of the holders has in the documents of the query.
	/// </summary>
	private IEnumerable<Token> GetUserStatusTokens(Query query, IReadOnlyCollection<Guid> holders) =>
		Enum.GetValues<DocumentUserStatus>().Distinct()
			.Where(status => holders.Any(holder => Index.Count(query & Query.Build(doc =>
				doc[DocumentUserStatusComponentDefinition.HolderStatus.Name].HasTokenWithId(DocumentUserStatusComponentDefinition.TokenId(holder, (long)status)))) > 0))
			.Select(status => _tokens.Create(_tokenDefinitions.DocumentUserStatus, status));

	/// <summary>
	/// A tag is offered to those who see it: the system's to everyone, an employee's to him alone (the
	/// employee of one of the user's profiles, as TagViewService shows it), not to a chief whose
	/// holders include him.
	/// </summary>
	private bool IsSeen(TokenDefinition definition, SearchToken token) =>
		definition.Name != _tokenDefinitions.Tag.Name
		|| TagHolders.Prepend(Guid.Empty).Any(x => DocumentTagsComponentDefinition.TokenId(x, token.StringValue!) == token.Id);

	/// <summary>
	/// Collects the employee id of each profile of the current user. With no current user the
	/// sequence is empty, and IsSeen checks only the value it prepends.
	/// </summary>
	private static IEnumerable<Guid> TagHolders =>
		Core.Service<IUserService>.GetInstance().User?.AggregatedProfile.Profiles.Select(x => x.Employee.Id) ?? [];

	/// <summary>
	/// The token's text is its string value or else its first term, and it is never marked
	/// negative.
	/// </summary>
	private static Token ToToken(TokenDefinition definition, SearchToken token) =>
		new(token.Id, definition, false, token.StringValue ?? token.Terms.FirstOrDefault());
}

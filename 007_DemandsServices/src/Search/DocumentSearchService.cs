/*
 * Exposes document search, document counting and token search by delegating every call to an
 * injected search engine. Token search adds a group comparer taken from a provider. Token
 * suggestions add the current user's holders, default definitions and a fixed group order.
 */
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Search;
using Demands.Services.Extensions;

namespace Demands.Services.Search
{
    public class DocumentSearchService : BaseService
    {
        #region Поля

        private readonly TokenDefinitionProvider _tokenDefinitions;
        private readonly ISearchEngine _searchEngine;
        private readonly ITokenGroupComparerProvider _tokenGroupComparerProvider;

        #endregion

        public async Task<List<DocumentListItem>> Search(SearchOptions options, CancellationToken ct = default)
        {
            return await _searchEngine.SearchDocuments(options, ct);
        }

        public async Task<List<DocumentListItem>> GetWithTasks(SearchOptions options, CancellationToken ct = default)
        {
            return await _searchEngine.GetDocumentsWithTasks(options, ct);
        }

        public async Task<int> Count(IEnumerable<Guid> holderScope, IEnumerable<Token> tokens, CancellationToken ct)
        {
            return await _searchEngine.CountDocuments(tokens, holderScope, ct);
        }

        public async Task<List<TokenGroup>> SearchTokens(IEnumerable<Guid> holderScope, string term, IEnumerable<TokenDefinition> filterDefinitions, IEnumerable<Token> filterTokens, CancellationToken ct)
        {
            // The literal 3 is passed through unchanged. The comparer is fetched from the provider
            // on every call rather than cached in a field.
            return await _searchEngine.SearchTokens(term, filterDefinitions, filterTokens, holderScope, 3, _tokenGroupComparerProvider.Get(), ct);
        }

        public async Task<List<TokenGroup>> GetSuggestedTokens(IEnumerable<IToken> selectedTokens, IEnumerable<TokenDefinition> suggestedDefinitions, int perGroupCount = 20, CancellationToken ct = default)
        {
            // Holders come from the current user rather than from a parameter, unlike the scope
            // passed explicitly to Count and SearchTokens.
            var holderIds = UserService.GetHolders();
            var definitions = suggestedDefinitions.ToList();
            // An empty suggested-definition list falls back to the provider's defaults. Both the
            // engine query and the ordering below then use that default list.
            if (definitions.IsEmpty())
            {
                definitions = _tokenDefinitions.DefaultSuggestDefinitions().ToList();
            }

            var tokenGroups = await _searchEngine.GetSuggestedTokens(holderIds, selectedTokens, definitions, perGroupCount, ct);
            // Groups are sorted by their definition's position in the list that was sent. For
            // example, definitions [A, B] and returned groups [B, A] give [A, B]. A definition
            // missing from the list gets IndexOf −1, so its group sorts first. OrderBy is stable,
            // so groups with equal positions keep the engine's order.
            return tokenGroups.OrderBy(x => definitions.IndexOf(x.Definition)).ToList();
        }

        public DocumentSearchService(TokenDefinitionProvider tokenDefinitions, ISearchEngine searchEngine, ITokenGroupComparerProvider tokenGroupComparerProvider)
        {
            _tokenDefinitions = tokenDefinitions;
            _searchEngine = searchEngine;
            _tokenGroupComparerProvider = tokenGroupComparerProvider;
        }
    }
}

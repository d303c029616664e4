/*
 * Document search for API clients. API tokens are turned into search tokens, and each token's
 * definition is checked by name. Search, count and token suggestions then run on
 * DocumentSearchService, always limited to the current user's holders.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Api;
using Demands.Core.Model.Search;
using Demands.DTO.Search;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.Search;

namespace Demands.Application.Public.Api
{
    /// <summary>
    /// Searches among the documents the current user may see (the user's holders), through
    /// <see cref="DocumentSearchService"/>; the API offers only the API search definitions.
    /// </summary>
    public class DocumentSearchApiService(DocumentSearchService searchService, TokenDefinitionProvider tokenDefinitions) : BaseService, IDocumentSearchApiService
    {
        public async Task<List<DocumentListItemApiDTO>> Search(DocumentSearchOptionsApiDTO options, CancellationToken ct)
        {
            var tokens = ToTokens(options.Tokens);
            // The tokens become number search options, together with the user's holders, the
            // number definition, paging (Count, Skip) and the sort direction.
            var searchOptions = tokens.ToNumberSearchOptions(UserService.GetHolders(), tokenDefinitions.Number, options.Count, options.Skip, options.SortDirection);
            return (await searchService.Search(searchOptions, ct)).Select(x => x.ToApiDTO()).ToList();
        }

        public async Task<int> Count(DocumentCountOptionsApiDTO options, CancellationToken ct)
        {
            return await searchService.Count(UserService.GetHolders(), ToTokens(options.Tokens), ct);
        }

        public async Task<List<TokenApiDTO>> SearchTokens(TokenSearchOptionsApiDTO options, CancellationToken ct)
        {
            // When no definitions are named, suggestions come from all API search definitions.
            // Each named definition is resolved, and an unknown name throws.
            var definitions = options.Definitions.Any()
                ? options.Definitions.Select(GetDefinition).ToList()
                : tokenDefinitions.ApiSearchDefinitions().ToList();
            var groups = await searchService.SearchTokens(UserService.GetHolders(), options.Term, definitions, ToTokens(options.Tokens), ct);
            // Suggestions come back in groups; the groups are flattened into one list of tokens.
            return groups.SelectMany(x => x.Tokens).Select(x => x.ToApiDTO()).ToList();
        }

        public List<TokenDefinitionApiDTO> GetTokenTypes()
        {
            // Only the API search definitions are offered as token types.
            return tokenDefinitions.ApiSearchDefinitions().Select(x => x.ToApiDTO()).ToList();
        }

        /// <summary>
        /// ToList runs the checks while the list is built, so an invalid token fails here rather
        /// than later inside the search.
        /// </summary>
        private List<Token> ToTokens(IEnumerable<TokenApiDTO> tokens)
        {
            // The definition is checked first so an unknown name is reported by name.
            return tokens.Select(x =>
            {
                GetDefinition(x.Definition);
                return x.FromApiDTO();
            }).ToList();
        }

        /// <summary>
        /// Returns the definition, or throws ValidationException naming the unknown token type.
        /// </summary>
        private TokenDefinition GetDefinition(string name) =>
            tokenDefinitions.Get(name) ?? throw new Demands.Services.Exceptions.ValidationException($"Неизвестный тип токена \"{name}\"");
    }
}

/*
 * Document search through the API: list and count by options and search tokens, all cancellable,
 * plus the token type definitions, which take no input and run synchronously.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Demands.DTO.DocumentDetails;
using Demands.DTO.Search;

namespace Demands.Application.Public.Api
{
    public interface IDocumentSearchApiService
    {
        Task<List<DocumentListItemApiDTO>> Search(DocumentSearchOptionsApiDTO options, CancellationToken ct);

        Task<int> Count(DocumentCountOptionsApiDTO options, CancellationToken ct);

        Task<List<TokenApiDTO>> SearchTokens(TokenSearchOptionsApiDTO options, CancellationToken ct);

        List<TokenDefinitionApiDTO> GetTokenTypes();
    }
}

/*
 * Loads every stored search query; the caller must pass a cancellation token.
 */
using Demands.Core.Data.DTO.Search;

namespace Demands.Core.Data.Interfaces
{
    public interface ISearchQueryDataService
    {
        Task<List<SearchQueryDataDTO>> GetAll(CancellationToken ct);
    }
}

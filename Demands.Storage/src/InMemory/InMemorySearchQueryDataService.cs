using Demands.Core.Data.DTO.Search;
using Demands.Core.Data.Interfaces;

namespace Demands.Storage.InMemory;

/// <summary>
/// The saved search queries of every employee, as stored through IChangeDataService.Save.
/// </summary>
public class InMemorySearchQueryDataService(InMemoryDatabase database) : ISearchQueryDataService
{
    public Task<List<SearchQueryDataDTO>> GetAll(CancellationToken ct) =>
        Task.FromResult(database.Read(db => db.All<SearchQueryDataDTO>().ToList()));
}

/*
 * Reads registries from the in-memory store. GetAll sorts by Name with the default string
 * comparison, and Get returns null for an unknown id and throws if two registries share one.
 */
using Demands.Core.Data.DTO.Registries;
using Demands.Core.Data.Interfaces;

namespace Demands.Storage.InMemory;

public class InMemoryRegistryDataService(InMemoryDatabase database) : IRegistryDataService
{
    public Task<List<RegistryDataDTO>> GetAll(CancellationToken ct = default) =>
        Task.FromResult(database.Read(db => db.All<RegistryDataDTO>().OrderBy(x => x.Name).ToList()));

    public Task<RegistryDataDTO> Get(Guid id, CancellationToken ct = default) =>
        Task.FromResult(database.Read(db => db.All<RegistryDataDTO>().SingleOrDefault(x => x.Id == id)));
}

/*
 * Reads registry records, all of them or one by id, and each call takes an optional cancellation
 * token.
 */
using Demands.Core.Data.DTO.Registries;

namespace Demands.Core.Data.Interfaces
{
    public interface IRegistryDataService
    {
        Task<List<RegistryDataDTO>> GetAll(CancellationToken ct = default);
        Task<RegistryDataDTO> Get(Guid id, CancellationToken ct = default);
    }
}

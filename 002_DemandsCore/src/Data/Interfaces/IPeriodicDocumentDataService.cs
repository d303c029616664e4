/*
 * Reads periodic document records, either all of them or one by id.
 */
using Demands.Core.Data.DTO;

namespace Demands.Core.Data.Interfaces
{
    public interface IPeriodicDocumentDataService
    {
        Task<List<PeriodicDocumentDataDTO>> GetAll();
        Task<PeriodicDocumentDataDTO> Get(Guid id);
    }
}

/*
 * Loads every document type configuration; the cancellation token is optional and defaults to
 * none.
 */
using Demands.Core.Data.DTO;

namespace Demands.Core.Data.Interfaces
{
    public interface IDocumentTypeConfigurationDataService
    {
        Task<List<DocumentTypeConfigurationDataDTO>> GetAllAsync(CancellationToken ct = default);
    }
}

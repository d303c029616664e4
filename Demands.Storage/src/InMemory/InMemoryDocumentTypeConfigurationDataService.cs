/*
 * Lists every stored document type configuration in one read of the in-memory database and returns
 * a task that is already complete.
 */
using Demands.Core.Data.DTO;
using Demands.Core.Data.Interfaces;

namespace Demands.Storage.InMemory;

/// <summary>
/// The document type configurations saved through <see cref="Demands.Core.Data.DTO.Changes.SaveDocumentTypeConfigurationChange"/>.
/// </summary>
public class InMemoryDocumentTypeConfigurationDataService(InMemoryDatabase database) : IDocumentTypeConfigurationDataService
{
    public Task<List<DocumentTypeConfigurationDataDTO>> GetAllAsync(CancellationToken ct = default) =>
        Task.FromResult(database.Read(db => db.All<DocumentTypeConfigurationDataDTO>().ToList()));
}

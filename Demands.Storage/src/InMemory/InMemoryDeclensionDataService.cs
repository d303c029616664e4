/*
 * Lists every stored declension correction in one read of the in-memory database and returns a
 * task that is already complete.
 */
using Demands.Core.Data.DTO;
using Demands.Core.Data.Interfaces;

namespace Demands.Storage.InMemory;

/// <summary>
/// The declension corrections saved through <see cref="Demands.Core.Data.DTO.Changes.SaveDeclensionCorrectionChange"/>.
/// </summary>
public class InMemoryDeclensionDataService(InMemoryDatabase database) : IDeclensionDataService
{
    public Task<List<DeclensionCorrectionDataDTO>> GetAllCorrections() =>
        Task.FromResult(database.Read(db => db.All<DeclensionCorrectionDataDTO>().ToList()));
}

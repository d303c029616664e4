/*
 * Loads every declension correction record at once, with no filter or paging.
 */
using Demands.Core.Data.DTO;

namespace Demands.Core.Data.Interfaces
{
    public interface IDeclensionDataService
    {
        Task<List<DeclensionCorrectionDataDTO>> GetAllCorrections();
    }
}

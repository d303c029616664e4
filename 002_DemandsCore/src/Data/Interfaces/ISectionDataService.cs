/*
 * Loads the section records for the given set of holder ids.
 */
using Demands.Core.Data.DTO.Search;

namespace Demands.Core.Data.Interfaces
{
    public interface ISectionDataService
    {
        Task<List<SectionDataDTO>> Get(IEnumerable<Guid> holdersIds);
    }
}

using Demands.Core.Data.DTO.Search;
using Demands.Core.Data.Interfaces;

namespace Demands.Storage.InMemory;

/// <summary>
/// A section is visible to a holder when it belongs to that employee or to that profile's
/// appointment or employee.
/// </summary>
public class InMemorySectionDataService(InMemoryDatabase database) : ISectionDataService
{
    public Task<List<SectionDataDTO>> Get(IEnumerable<Guid> holdersIds)
    {
        var holders = holdersIds.ToHashSet();
        return Task.FromResult(database.Read(db => db.All<SectionDataDTO>()
            .Where(x => holders.Contains(x.EmployeeId) ||
                        (x.Profile != null && (holders.Contains(x.Profile.AppointmentId) || holders.Contains(x.Profile.RealEmployeeId))))
            .ToList()));
    }
}

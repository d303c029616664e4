using Demands.Core.Data.DTO.Search;
using Demands.Core.Data.Interfaces;

namespace Demands.Storage.InMemory;

/// <summary>
/// A section is visible to a holder when it belongs to that profile, or, stored without a profile,
/// to that employee. The holders of a chief take in his subordinates' appointments and employees
/// but not their profiles, so a section stored with its profile is given to its owner alone.
/// </summary>
public class InMemorySectionDataService(InMemoryDatabase database) : ISectionDataService
{
    public Task<List<SectionDataDTO>> Get(IEnumerable<Guid> holdersIds)
    {
        var holders = holdersIds.ToHashSet();
        return Task.FromResult(database.Read(db => db.Sections.Values
            .Where(x => holders.Contains(x.Profile?.Id ?? x.EmployeeId))
            .ToList()));
    }
}

using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Documents;

/// <summary>
/// Who receives the document for acquaintance: whole appointments and whole org units. Both lists
/// start empty.
/// </summary>
public class AcquaintanceDistribution
{
    /// <summary>
    /// Список должностей.
    /// </summary>
    public List<Appointment> Appointments { get; set; } = new();

    /// <summary>
    /// Список оргюнитов.
    /// </summary>
    public List<OrgUnit> OrgUnits { get; set; } = new();
}

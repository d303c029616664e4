namespace Demands.Core.Model.Organization.OrgGroups;

/// <summary>
/// Состав группы организаций
/// </summary>
public sealed class OrgGroupComposition
{
    /// <summary>
    /// Работники
    /// </summary>
    public required IReadOnlySet<Employee> Employees { get; set; } = new HashSet<Employee>();

    /// <summary>
    /// Организации
    /// </summary>
    public required IReadOnlySet<OrgUnit> OrgUnits { get; set; } = new HashSet<OrgUnit>();

    /// <summary>
    /// Должности
    /// </summary>
    public required IReadOnlySet<Appointment> Appointments { get; set; } = new HashSet<Appointment>();

    /// <summary>
    /// Идентификаторы связей группы организаций, отличных от подчиненности
    /// </summary>
    public required IReadOnlySet<Guid> HoldersIds { get; set; } = new HashSet<Guid>();
}

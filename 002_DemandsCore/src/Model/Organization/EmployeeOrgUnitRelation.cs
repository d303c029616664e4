using Demands.Common;

namespace Demands.Core.Model.Organization;

/// <summary>
/// Связь сотрудника с организацией
/// </summary>
public class EmployeeOrgUnitRelation : OrgRelation<Employee, OrgUnit>
{
    /// <summary>
    /// Должность сотрудника в организации
    /// </summary>
    public Appointment EmployeeAppointmentInOrgUnit { get; set; }

    /// <summary>
    /// Сотрудник
    /// </summary>
    public Employee Employee => Principle;

    /// <summary>
    /// Организация
    /// </summary>
    public OrgUnit OrgUnit => Dependent;
}

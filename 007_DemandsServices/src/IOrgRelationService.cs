/*
 * Contract for querying and editing typed relations between employees, appointments, org units and
 * org groups. Most lookups come as overloads or pairs that start from either end of one relation
 * kind. Same-kind links use principal and dependent pairs for this. Relations change through
 * UpdateRelations, which takes additions and removals in one call. Relation types are registered
 * separately through TryAddRelationType.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Services;

public interface IOrgRelationService
{
    /// <summary>
    /// Resolves a relation type by id, while GetByTypeId lists the relations of one type.
    /// </summary>
    OrgRelationType GetType(Guid typeId);
    IEnumerable<EmployeeOrgUnitRelation> GetEmployeeOrgUnitRelations(OrgUnit orgUnit);
    IEnumerable<EmployeeOrgUnitRelation> GetEmployeeOrgUnitRelations(Employee employee);
    IEnumerable<OrgRelation<Employee, Appointment>> GetEmployeeAppointmentRelations(Appointment appointment);
    IEnumerable<OrgRelation<Employee, Appointment>> GetEmployeeAppointmentRelations(Employee employee);
    /// <summary>
    /// Principal lookups start from the dependent side and dependent lookups start from the
    /// principal side. The same holds for the appointment and org unit pairs below.
    /// </summary>
    IEnumerable<OrgRelation<Employee, Employee>> GetPrincipalEmployeesRelations(Employee dependentEmployee);
    IEnumerable<OrgRelation<Employee, Employee>> GetDependentEmployeesRelations(Employee principalEmployee);
    IEnumerable<OrgRelation<Appointment, Appointment>> GetPrincipalAppointmentsRelations(Appointment dependentAppointment);
    IEnumerable<OrgRelation<Appointment, Appointment>> GetDependentAppointmentsRelations(Appointment principalAppointment);
    IEnumerable<OrgRelation<Employee, OrgGroup>> GetEmployeeOrgGroupRelations(Employee employee);
    IEnumerable<OrgRelation<OrgUnit, OrgUnit>> GetPrincipalOrgUnitsRelations(OrgUnit dependentOrgUnit);
    IEnumerable<OrgRelation<OrgUnit, OrgUnit>> GetDependentOrgUnitsRelations(OrgUnit principalOrgUnit);
    IEnumerable<OrgRelation<Appointment, OrgUnit>> GetAppointmentOrgUnitRelations(OrgUnit orgUnit);
    IEnumerable<OrgRelation<Appointment, OrgUnit>> GetAppointmentOrgUnitRelations(Appointment appointment);
    IEnumerable<IOrgRelation> GetByTypeId(Guid relationTypeId);
    /// <summary>
    /// Both collections go in one call, so additions and removals are applied as a single update
    /// request.
    /// </summary>
    Task UpdateRelations(IEnumerable<IOrgRelation> relationsToAdd, IEnumerable<IOrgRelation> relationsToRemove);
    /// <summary>
    /// Проверяет возможность добавления типа связей в справочник.
    /// Существовающие типы с идентификатором поличного совпадают с указанным обновляются
    /// </summary>
    /// <param name="orgRelationType"></param>
    /// <returns>false - если исключающие данные уже существуют</returns>
    bool TryAddRelationType(OrgRelationType orgRelationType);
}

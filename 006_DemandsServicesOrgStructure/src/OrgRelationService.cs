/*
 * Answers relation queries against the in-memory organization view. Each getter looks up the
 * relations indexed under one object's id on either the principal or the dependent side, then
 * keeps those of the requested relation class. For example, one lookup for an employee's id serves
 * the employee-to-org-unit, employee-to-appointment and employee-to-group queries. Relation
 * updates and type registration write into the same view, and relation updates go through its
 * SafeUpdate.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Services.Exceptions;

namespace Demands.Services.OrgStructure;

/// <summary>
/// Relations of the organization view, read from its indexes by principal, dependent and type.
/// </summary>
public class OrgRelationService(DemandsOrganizationView orgView) : IOrgRelationService
{
	/// <summary>
	/// An unknown type id throws NotFoundException rather than returning null.
	/// </summary>
	public OrgRelationType GetType(Guid typeId) =>
		orgView.RelationTypes.GetValueOrDefault(typeId) ?? throw new NotFoundException($"Тип связи {typeId} не найден");

	/// <summary>
	/// The org unit is the dependent side of these relations, while the employee overload below
	/// looks them up on the principal side.
	/// </summary>
	public IEnumerable<EmployeeOrgUnitRelation> GetEmployeeOrgUnitRelations(OrgUnit orgUnit) => ByDependent<EmployeeOrgUnitRelation>(orgUnit.Id);

	public IEnumerable<EmployeeOrgUnitRelation> GetEmployeeOrgUnitRelations(Employee employee) => ByPrincipal<EmployeeOrgUnitRelation>(employee.Id);

	public IEnumerable<OrgRelation<Employee, Appointment>> GetEmployeeAppointmentRelations(Appointment appointment) =>
		ByDependent<OrgRelation<Employee, Appointment>>(appointment.Id);

	public IEnumerable<OrgRelation<Employee, Appointment>> GetEmployeeAppointmentRelations(Employee employee) =>
		ByPrincipal<OrgRelation<Employee, Appointment>>(employee.Id);

	/// <summary>
	/// Relations naming the given employee as dependent are exactly those that lead to his
	/// principals, so the dependent map is used.
	/// </summary>
	public IEnumerable<OrgRelation<Employee, Employee>> GetPrincipalEmployeesRelations(Employee dependentEmployee) =>
		ByDependent<OrgRelation<Employee, Employee>>(dependentEmployee.Id);

	public IEnumerable<OrgRelation<Employee, Employee>> GetDependentEmployeesRelations(Employee principalEmployee) =>
		ByPrincipal<OrgRelation<Employee, Employee>>(principalEmployee.Id);

	public IEnumerable<OrgRelation<Appointment, Appointment>> GetPrincipalAppointmentsRelations(Appointment dependentAppointment) =>
		ByDependent<OrgRelation<Appointment, Appointment>>(dependentAppointment.Id);

	public IEnumerable<OrgRelation<Appointment, Appointment>> GetDependentAppointmentsRelations(Appointment principalAppointment) =>
		ByPrincipal<OrgRelation<Appointment, Appointment>>(principalAppointment.Id);

	public IEnumerable<OrgRelation<Employee, OrgGroup>> GetEmployeeOrgGroupRelations(Employee employee) =>
		ByPrincipal<OrgRelation<Employee, OrgGroup>>(employee.Id);

	public IEnumerable<OrgRelation<OrgUnit, OrgUnit>> GetPrincipalOrgUnitsRelations(OrgUnit dependentOrgUnit) =>
		ByDependent<OrgRelation<OrgUnit, OrgUnit>>(dependentOrgUnit.Id);

	public IEnumerable<OrgRelation<OrgUnit, OrgUnit>> GetDependentOrgUnitsRelations(OrgUnit principalOrgUnit) =>
		ByPrincipal<OrgRelation<OrgUnit, OrgUnit>>(principalOrgUnit.Id);

	public IEnumerable<OrgRelation<Appointment, OrgUnit>> GetAppointmentOrgUnitRelations(OrgUnit orgUnit) =>
		ByDependent<OrgRelation<Appointment, OrgUnit>>(orgUnit.Id);

	public IEnumerable<OrgRelation<Appointment, OrgUnit>> GetAppointmentOrgUnitRelations(Appointment appointment) =>
		ByPrincipal<OrgRelation<Appointment, OrgUnit>>(appointment.Id);

	/// <summary>
	/// An unknown type id gives an empty sequence.
	/// </summary>
	public IEnumerable<IOrgRelation> GetByTypeId(Guid relationTypeId) =>
		orgView.TypeIdsRelationsMap.GetValueOrDefault(relationTypeId) ?? [];

	/// <summary>
	/// The change is passed to the view's SafeUpdate as a callback, and the task SafeUpdate returns
	/// is handed back.
	/// </summary>
	public Task UpdateRelations(IEnumerable<IOrgRelation> relationsToAdd, IEnumerable<IOrgRelation> relationsToRemove) =>
		orgView.SafeUpdate(() => orgView.UpdateRelations(relationsToAdd, relationsToRemove));

	/// <summary>
	/// Refused when another type already has the name; a type with the same id is replaced.
	/// </summary>
	public bool TryAddRelationType(OrgRelationType orgRelationType)
	{
		// A type being re-added under its own id skips itself in this check, so keeping its name
		// is allowed. A new type named like a different existing type returns false and adds
		// nothing.
		if (orgView.RelationTypes.Values.Any(x => x.Id != orgRelationType.Id && x.Name == orgRelationType.Name))
		{
			return false;
		}

		orgView.AddRelationType(orgRelationType);
		return true;
	}

	/// <summary>
	/// An id with no entry gives an empty sequence. OfType keeps only relations of class T, so the
	/// other relation classes stored under the same id are skipped.
	/// </summary>
	private IEnumerable<T> ByPrincipal<T>(Guid id) => (orgView.PrincipalIdsRelationsMap.GetValueOrDefault(id) ?? []).OfType<T>();

	private IEnumerable<T> ByDependent<T>(Guid id) => (orgView.DependentIdsRelationsMap.GetValueOrDefault(id) ?? []).OfType<T>();
}

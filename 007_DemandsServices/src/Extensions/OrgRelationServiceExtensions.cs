/*
 * Adds typed queries and shortcuts over IOrgRelationService. Each query fetches the relations of
 * one employee, appointment or org unit from the service, keeps those whose type id equals one
 * OrgRelationType constant, and returns them as a list, a single relation or a boolean. The Actual
 * variants also keep only relations whose IsActual is set. AddRelation, AddRelations and
 * RemoveRelation all go through UpdateRelations with one of its two collections left empty.
 * Nothing is cached, so every call queries the service again.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Services.Extensions;

public static class OrgRelationServiceExtensions
{
    // Это метод расширения, поэтому имя параметра self
    // ReSharper disable once InconsistentNaming
    public static bool IsOrgGroupEditor(this IOrgRelationService self, Employee employee, OrgGroup orgGroup)
    {
        // Matches the group by Id rather than by reference, so another instance of the same group
        // still counts. The result is true only if some relation to it has the editor type.
        return self.GetEmployeeOrgGroupRelations(employee)
            .Where(x => x.Dependent.Id == orgGroup.Id)
            .Any(x => x.Type.Id == OrgRelationType.OrgGroupEditorId);
    }

    public static List<AssistanceRelation> GetAllAssistanceRelations(this IOrgRelationService self)
    {
        // Cast throws if any relation of this type is not an AssistanceRelation. The list holds
        // them all, actual or not.
        return self.GetByTypeId(OrgRelationType.AssistantEmployeeAndAppointmentId)
            .Cast<AssistanceRelation>()
            .ToList();
    }

    /// <summary>
    /// Получить СЕО подразделения
    /// </summary>
    /// <returns> Отношения НГ-СЕО подразделения </returns>
    public static OrgRelation<Appointment, OrgUnit>? GetOrganizationCeoRelation(
        this IOrgRelationService self,
        OrgUnit orgUnit)
    {
        // Materialized so that the count check and SingleOrDefault both read the same results.
        var result = self.GetAppointmentOrgUnitRelations(orgUnit)
            .Where(x => x.Type.Id == OrgRelationType.CeoAppointmentAndOrgUnitId)
            .ToList();

        // With more than one CEO relation this throws rather than picking one. After the check,
        // SingleOrDefault returns null when there is none, or the single relation.
        if (result.Count > 1)
        {
            throw new Exception("Найдено больше 1 СЕО-связи на организацию");
        }


        return result.SingleOrDefault();
    }


    public static List<AssistanceRelation> GetAssistantRelations(this IOrgRelationService self, Appointment appointment)
    {
        // Starts from the appointment side and keeps assistant relations whether or not they are
        // actual.
        return self.GetEmployeeAppointmentRelations(appointment)
            .Where(x => x.Type.Id == OrgRelationType.AssistantEmployeeAndAppointmentId)
            .Cast<AssistanceRelation>()
            .ToList();
    }

    public static List<AssistanceRelation> GetActualAssistantRelations(
        this IOrgRelationService self,
        Appointment appointment)
    {
        // IsActual is tested only after the cast, so a relation of this type that is not an
        // AssistanceRelation still makes the cast throw, even if it is inactive.
        return self.GetEmployeeAppointmentRelations(appointment)
            .Where(x => x.Type.Id == OrgRelationType.AssistantEmployeeAndAppointmentId)
            .Cast<AssistanceRelation>()
            .Where(x => x.IsActual)
            .ToList();
    }

    public static List<AssistanceRelation> GetAssistantRelations(this IOrgRelationService self, Employee employee)
    {
        // The same query as the appointment overload, but starting from the employee's relations.
        return self.GetEmployeeAppointmentRelations(employee)
            .Where(x => x.Type.Id == OrgRelationType.AssistantEmployeeAndAppointmentId)
            .Cast<AssistanceRelation>()
            .ToList();
    }

    public static List<AssistanceRelation> GetActualAssistantRelations(this IOrgRelationService self, Employee employee)
    {
        return self.GetEmployeeAppointmentRelations(employee)
            .Where(x => x.Type.Id == OrgRelationType.AssistantEmployeeAndAppointmentId)
            .Cast<AssistanceRelation>()
            .Where(x => x.IsActual)
            .ToList();
    }

    public static List<OrgRelation<Employee, Appointment>> GetSuccessorRelations(
        this IOrgRelationService self,
        Appointment appointment)
    {
        // Successor relations are returned as plain OrgRelation items, without a cast to a
        // specific relation class.
        return self.GetEmployeeAppointmentRelations(appointment)
            .Where(x => x.Type.Id == OrgRelationType.SuccessorEmployeeAndAppointmentId)
            .ToList();
    }

    public static List<OrgRelation<Employee, Appointment>> GetSuccessorRelations(
        this IOrgRelationService self,
        Employee employee)
    {
        return self.GetEmployeeAppointmentRelations(employee)
            .Where(x => x.Type.Id == OrgRelationType.SuccessorEmployeeAndAppointmentId)
            .ToList();
    }

    public static List<EmployeeOrgUnitRelation> GetRepresentativeRelations(this IOrgRelationService self,
        OrgUnit orgUnit)
    {
        // Gathers the org unit's representative relations, with no IsActual filter.
        return self.GetEmployeeOrgUnitRelations(orgUnit)
            .Where(x => x.Type.Id == OrgRelationType.RepresentativeEmployeeAndOrgUnitId)
            .ToList();
    }

    public static List<EmployeeOrgUnitRelation> GetRepresentativeRelations(
        this IOrgRelationService self,
        Employee employee)
    {
        return self.GetEmployeeOrgUnitRelations(employee)
            .Where(x => x.Type.Id == OrgRelationType.RepresentativeEmployeeAndOrgUnitId)
            .ToList();
    }

    public static List<EmployeeOrgUnitRelation> GetRoleEditorRelations(
        this IOrgRelationService self,
        OrgUnit orgUnit)
    {
        return self.GetEmployeeOrgUnitRelations(orgUnit)
            .Where(x => x.Type.Id == OrgRelationType.RoleEditorEmployeeAndOrgUnitId)
            .ToList();
    }

    public static CoordinatorRelation? GetCoordinatorRelation(
        this IOrgRelationService self,
        OrgUnit orgUnit)
    {
        // Unlike GetOrganizationCeoRelation, several matches do not throw. The first one in the
        // service's order is returned, or null when there is none.
        return self.GetEmployeeOrgUnitRelations(orgUnit)
            .Where(x => x.Type.Id == OrgRelationType.CoordinatorEmployeeAndOrgUnitId)
            .Cast<CoordinatorRelation>()
            .FirstOrDefault();
    }

    public static bool IsRepresentative(this IOrgRelationService self, Appointment appointment)
    {
        // Searches the appointment's own org unit for a representative relation whose Principle is
        // the appointment's employee. A relation whose EmployeeAppointmentInOrgUnit is null does
        // not count.
        return self.GetEmployeeOrgUnitRelations(appointment.OrgUnit)
            .Where(x => x.Type.Id == OrgRelationType.RepresentativeEmployeeAndOrgUnitId)
            .Where(x => x.Principle == appointment.Employee)
            .Any(x => x.EmployeeAppointmentInOrgUnit != null);
    }

    public static bool IsRoleEditor(this IOrgRelationService self, Appointment appointment)
    {
        // Same test as IsRepresentative, but with the role editor type.
        return self.GetEmployeeOrgUnitRelations(appointment.OrgUnit)
            .Where(x => x.Type.Id == OrgRelationType.RoleEditorEmployeeAndOrgUnitId)
            .Where(x => x.Principle == appointment.Employee)
            .Any(x => x.EmployeeAppointmentInOrgUnit != null);
    }

    public static async Task AddRelation(this IOrgRelationService self, IOrgRelation relation)
    {
        // Passes the relation as the only item to add, with nothing removed.
        await self.UpdateRelations(new[] { relation }, []);
    }

    public static async Task AddRelations(this IOrgRelationService self, IEnumerable<IOrgRelation> relations)
    {
        await self.UpdateRelations(relations, []);
    }

    public static async Task RemoveRelation(this IOrgRelationService self, IOrgRelation relation)
    {
        // Passes the relation as the only item to remove, with nothing added.
        await self.UpdateRelations([], new[] { relation });
    }
}

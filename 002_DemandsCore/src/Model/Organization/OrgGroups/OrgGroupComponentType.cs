/*
 * Kinds of org group component: employees, org units, appointments.
 */
namespace Demands.Core.Model.Organization.OrgGroups
{
    public enum OrgGroupComponentType
    {
        Employees,
        OrgUnits,
        Appointments
    }
}

/*
 * Free-text search of the org structure by term, returning appointments, employees, org units or
 * mixed entity lists. Each method takes an optional viewing appointment that defaults to null.
 */
using Demands.Core.Model;
using Demands.Core.Model.Organization;

namespace Demands.Services;

public interface IOrgStructureSearchService
{
    Task<List<Appointment>> SearchAppointments(string term, Appointment? viewer = null);
    Task<List<Employee>> SearchEmployees(string term, Appointment? viewer = null);
    Task<List<OrgUnit>> SearchOrgUnits(string term, Appointment? viewer = null);
    Task<List<Entity>> SearchOrgUnitsOrAppointments(string term, Appointment? viewer = null);
    Task<List<Entity>> SearchOrgUnitsOrEmployees(string term, Appointment? viewer = null);
}

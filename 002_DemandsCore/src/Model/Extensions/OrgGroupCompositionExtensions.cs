/*
 * Adds four membership tests to an OrgGroupComposition, each a Contains call on one of its
 * collections: employees, appointments, org units or holder ids. Matching therefore follows the
 * equality those collections and element types define.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Core.Model.Extensions
{
	public static class OrgGroupCompositionExtensions
	{
		public static bool HasEmployee(this OrgGroupComposition composition, Employee employee) =>
			composition.Employees.Contains(employee);

		public static bool HasAppointment(this OrgGroupComposition composition, Appointment appointment) =>
			composition.Appointments.Contains(appointment);

		public static bool HasOrgUnit(this OrgGroupComposition composition, OrgUnit orgUnit) =>
			composition.OrgUnits.Contains(orgUnit);

		public static bool HasHolderId(this OrgGroupComposition composition, System.Guid holderId) =>
			composition.HoldersIds.Contains(holderId);
	}
}

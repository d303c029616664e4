/*
 * A view-builder step that runs after SubstitutionBuilder and revisits every appointment already
 * in the view. It sets each appointment's operation org unit to the view's org unit for its staff
 * position, and for active main appointments adds the employee's first location to the
 * appointment's org unit.
 */
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model.Organization;
using OrgStructure.Model;

namespace Demands.Services.OrgStructure.OrganizationViewBuilders
{
	public class AppointmentBuilder : IDemandsOrganizationViewBuilder
	{
		public bool IsDependentOn(Solo.Toolbox.Chains.IChainStep step)
		{
			return step is SubstitutionBuilder;
		}
		public Task Execute(DemandsOrganizationViewBuilderContext context)
		{
			DemandsOrganizationView orgView = context.OrgView;
			Organization orgStructureOrganization = context.Organization;
			foreach (var item in orgView.Appointments.Values)
			{
				// The appointment is looked up in the source organization by the same id it has in
				// the view.
				global::OrgStructure.Model.Appointment orgStructureAppointment = orgStructureOrganization.FindAppointment(item.Id);
				item.OperationOrgUnit = orgView.OrgUnits[orgStructureAppointment.StaffPosition.OrgUnit.Id];
				if (item.IsActive && item.IsMain)
				{
					// Only the first location is used, and an employee with no locations adds
					// nothing.
					string firstLocation = item.Employee.Locations.FirstOrDefault();
					if (firstLocation != null)
					{
						item.OrgUnit.Locations.Add(firstLocation);
					}
				}
			}
			return Task.CompletedTask;
		}
	}
}

using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model.Organization;

namespace Demands.Services.OrgStructure.OrganizationViewBuilders
{
	/// <summary>
	/// Runs after the substitution step; collects unit locations.
	/// </summary>
	public class AppointmentBuilder : IDemandsOrganizationViewBuilder
	{
		public bool IsDependentOn(Solo.Toolbox.Chains.IChainStep step)
		{
			return step is SubstitutionBuilder;
		}
		public Task Execute(DemandsOrganizationViewBuilderContext context)
		{
			DemandsOrganizationView orgView = context.OrgView;
			// OperationOrgUnit is set by EmployeeAndAppointmentBuilder when the appointment is made.
			foreach (var item in orgView.Appointments.Values)
			{
				// Only an active main appointment adds its employee's first location to the unit,
				// so each person counts toward at most one unit's locations.
				if (item.IsActive && item.IsMain)
				{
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

/*
 * Sets each org unit's BossAppointment in the view from its chief, ordered after
 * EmployeeAndAppointmentBuilder so appointments exist. A chief with an appointment uses that
 * appointment; otherwise the chief's staff position picks the appointment with the greatest To.
 */
using Demands.Core.Model.Organization;
using Solo.Toolbox.Chains;

namespace Demands.Services.OrgStructure.OrganizationViewBuilders;

public class SetOrgUnitBossAppointmentBuilder : IDemandsOrganizationViewBuilder
{
	public bool IsDependentOn(IChainStep step)
	{
		return step is EmployeeAndAppointmentBuilder;
	}

	public virtual Task Execute(DemandsOrganizationViewBuilderContext context)
	{
		var orgView = context.OrgView;

		foreach (var unit in context.Organization.OrgUnits)
		{
			var demandsUnit = orgView.OrgUnits[unit.Id];
			if (unit.Chief is not null)
			{
				if (unit.Chief.Appointment is not null)
				{
					var appointment = unit.Chief.Appointment;
					demandsUnit.BossAppointment = orgView.Appointments[appointment.Id];
				}
				else
				{
					var chiefStaffPositionId = unit.Chief.Id;
					// A linear scan over all appointments per unit; MaxBy returns null when no
					// appointment holds the position, leaving BossAppointment unchanged.
					var appointment = orgView.Appointments.Values.Where(x => x.StaffPositionId == chiefStaffPositionId).MaxBy(x => x.To);
					if (appointment is not null)
					{
						demandsUnit.BossAppointment = orgView.Appointments[appointment.Id];
					}
				}
			}
		}

		return Task.CompletedTask;
	}
}

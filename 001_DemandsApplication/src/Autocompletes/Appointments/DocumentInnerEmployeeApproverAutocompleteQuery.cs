/*
 * Leaves available only appointments in the user's own org unit, and never the user's own
 * appointment.
 */
using System.Collections.Generic;
using System.Linq;

using Demands.Common;
using Demands.Core.Model.Organization;

namespace Demands.Application.Autocompletes.Appointments;

public class DocumentInnerEmployeeApproverAutocompleteQuery : AppointmentAutocompleteQuery
{
	protected override void SetUnavailable(ICollection<AutocompleteItem<Appointment>> items)
	{
		base.SetUnavailable(items);
		var profileAppointment = Profile.Appointment;
		items.Where(x => x.Value == profileAppointment)
			.ForEach(x => x.SetUnavailable("Нельзя указать собственное назначение"));
		// Compares against all appointments of the profile's org unit.
		var orgUnitAppointments = AppointmentService.GetByOrgUnit(profileAppointment.OrgUnit.Id);
		items.Where(x => !orgUnitAppointments.Contains(x.Value))
			.ForEach(x => x.SetUnavailable("Не принадлежит к подразделению отправителю"));
	}
}

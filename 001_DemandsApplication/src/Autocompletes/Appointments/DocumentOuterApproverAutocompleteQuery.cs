/*
 * Limits outer approvers to managers from other units. A user outside the top-level unit also
 * cannot pick themselves, their own unit's boss, or anyone from their own unit. For every user,
 * the CEO staff position is excluded because it may only approve.
 */
using System.Collections.Generic;
using System.Linq;

using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.WellKnown;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;

namespace Demands.Application.Autocompletes.Appointments;

public class DocumentOuterApproverAutocompleteQuery : AppointmentAutocompleteQuery
{
	protected override void SetUnavailable(ICollection<AutocompleteItem<Appointment>> items)
	{
		base.SetUnavailable(items);
		var appointment = Profile.Appointment;
		if (!appointment.IsInTopLevelOrgUnit())
		{
			// Matches on Id here, while other checks compare whole appointment values.
			items.Where(x => x.Value.Id == appointment.Id)
				.ForEach(x => x.SetUnavailable("Нельзя назначить себя на внешнее согласование"));
			items.Where(x => x.Value == appointment.OperationOrgUnit.BossAppointment)
				.ForEach(x => x.SetUnavailable("Нельзя отправить начальнику собственного подразделения"));
			items.Where(x => x.Value.OrgUnit == appointment.OrgUnit).Where(x => !x.Value.IsManager)
				.ForEach(x => x.SetUnavailable("Нельзя выбрать человека из своего подразделения"));
		}
		// Applies to every user, including those in the top-level unit.
		items.Where(x => !x.Value.IsManager)
			.ForEach(x => x.SetUnavailable("Не является руководящим звеном подразделения"));
		items.Where(x => x.Value.StaffPositionId == WellKnown.CEOStaffPositionId)
			.ForEach(x => x.SetUnavailable("Можно назначить только утверждающим"));
		// Catches people outside the top level who share the user's operation unit, even in a
		// different org unit.
		items.Where(x => !x.Value.IsInTopLevelOrgUnit() && x.Value.OperationOrgUnit == appointment.OperationOrgUnit)
			.ForEach(x => x.SetUnavailable("Нельзя отправить сотруднику собственного подразделения"));
	}
}

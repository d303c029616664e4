/*
 * Restricts acquaintance receivers to appointments. It blocks any entity whose Id is in
 * IdsToRemove, plain org units and the user's own appointments. It ignores the document-based
 * rules.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Application.Autocompletes.OrgUnitsOrAppointments;

public class DistributionAcquaintanceReceiverAutocompleteQuery : DocumentAcquaintanceAutocompleteQuery
{
	protected override bool EnableOrgGroups => true;

	#region Send

	protected override Task SetUnavailableAsync(ICollection<AutocompleteItem<Entity>> items)
	{
		items.Where(x => IdsToRemove.Contains(x.Value.Id)).ForEach(x => x.SetUnavailable("Уже выбран"));

		// The exact-type check matches only OrgUnit itself, not types derived from it.
		items.Where(x => x.Value.GetType() == typeof(OrgUnit)).ForEach(x => x.SetUnavailable("Нельзя выбрать подразделение"));

		var ownAppointments = Profile.Employee.Appointments.ToList();

		items.Where(x => ownAppointments.Contains(x.Value)).ForEach(x => x.SetUnavailable("Нельзя выбрать себя"));

		return Task.CompletedTask;
	}

	#endregion

	#region Initialize

	protected override Task InitializeAsync()
	{
		// Only Subordinates is set here. Document is left unloaded, so GetSlotImplementors returns
		// an empty list for it.
		Subordinates = Profile.Appointment.GetSubordinates().ToHashSet();

		return Task.CompletedTask;
	}

	#endregion
}

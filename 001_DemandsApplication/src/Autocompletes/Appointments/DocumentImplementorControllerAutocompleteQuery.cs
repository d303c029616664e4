/*
 * Limits controller choices to top managers and to supervisors shared by every chosen implementor;
 * the verifier lookup inherits the same rules unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Demands.Common;
using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Application.Autocompletes.Appointments;

public class DocumentImplementorControllerAutocompleteQuery : AppointmentAutocompleteQuery
{
	public List<Guid> ImplementorsIds { get; set; } = new List<Guid>();

	private static IAppointmentService AppointmentService => Service<IAppointmentService>.GetInstance();

	protected override void SetUnavailable(ICollection<AutocompleteItem<Appointment>> items)
	{
		base.SetUnavailable(items);
		// Example: implementor A has supervisors {X, Y} and B has {Y, Z}, so only Y is shared.
		var commonSupervisors = GetCommonSupervisors();
		items.Where(x => !IsTopLevelOrSupervisor(x.Value, commonSupervisors))
			.ForEach(x => x.SetUnavailable("Не является топ менеджером или подчинённым ответственного"));
	}

	protected virtual bool IsTopLevelOrSupervisor(Appointment appointment, IReadOnlyCollection<Appointment> candidates) =>
		appointment.IsTopManager() || candidates.Contains(appointment);

	/// <summary>
	/// Starts from the first implementor's supervisors and intersects with each further one's; with
	/// no implementors it returns an empty set, so only top managers stay available.
	/// </summary>
	protected HashSet<Appointment> GetCommonSupervisors()
	{
		if (ImplementorsIds.IsEmpty())
			return new HashSet<Appointment>();
		var result = new HashSet<Appointment>(AppointmentService.Get(ImplementorsIds.First()).GetSupervisors());
		foreach (var appointment in ImplementorsIds.Skip(1).Select(AppointmentService.Get))
			result.IntersectWith(appointment.GetSupervisors());
		return result;
	}
}

/// <summary>
/// Has exactly the same candidates and restrictions as the controller lookup.
/// </summary>
public class DocumentImplementorVerifierAutocompleteQuery : DocumentImplementorControllerAutocompleteQuery;

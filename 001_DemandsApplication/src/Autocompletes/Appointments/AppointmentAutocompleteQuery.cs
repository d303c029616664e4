/*
 * Base lookup for picking appointments: candidates come from the org-structure search for the
 * current term, each gets a relevance bonus for words it shares with the term, and the list is
 * sorted best first. The search does the filtering, so ApplyTermToEntity passes items through
 * unchanged. Ids that are already known are resolved through the appointment service, which keeps
 * only active appointments. Org groups are offered as ready-made sets of appointments. Subclasses
 * mostly add SetUnavailable rules or replace the source.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

using Demands.Common;
using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Application.View.DTO;
using Demands.Services;

namespace Demands.Application.Autocompletes.Appointments;

public abstract class AppointmentAutocompleteQuery : EntityAutocompleteQuery<Appointment>
{
	protected IAppointmentService AppointmentService => Service<IAppointmentService>.GetInstance();

	protected IEmployeeService EmployeeService => Service<IEmployeeService>.GetInstance();
	
	protected IOrgUnitService OrgUnitService => Service<IOrgUnitService>.GetInstance();
	
	protected IOrgStructureSearchService OrgStructureSearch => Service<IOrgStructureSearchService>.GetInstance();

	/// <summary>
	/// Resolves given ids to items and drops inactive appointments, so a stored choice of an
	/// appointment that has since been closed does not come back.
	/// </summary>
	protected override Task<List<AutocompleteItem<Appointment>>> GetItems(IEnumerable<Guid> itemsIds,
		CancellationToken ct = default) => AppointmentService.Get(itemsIds).Where(x => x.IsActive)
		.Select(x => x.ToAutocompleteItem()).ToList().AsTask();

	protected override async Task<List<AutocompleteItem<Appointment>>> GetSourceItemsAsync(CancellationToken ct)
	{
		var result = (await OrgStructureSearch.SearchAppointments(Term))
			.Select(x => x.ToAutocompleteItem()).ToList();
		// Scoring only makes sense with a real term; a blank term leaves the search's own scores
		// as they are.
		if (!Term.IsNullOrWhiteSpace())
		{
			var termParts = Term.Split(new[] { " ", ",", "." }, StringSplitOptions.RemoveEmptyEntries)
				.Union(Term).Select(x => x.ToLowerInvariant()).ToHashSet();
			// Adds to any score the item already carries, so the search's own score is raised, not
			// replaced.
			result.ForEach(x => x.RelevanceScore += GetRelevanceScore(x.Title, x.Subtitle, termParts));
		}
		return result;
	}

	/// <summary>
	/// Lowercases the words of title and subtitle into a set, keeps those also in termParts, and
	/// returns the sum of their lengths; e.g. title "Ivanov Ivan" with term "ivan" matches only
	/// "ivan", giving 4.
	/// </summary>
	protected int GetRelevanceScore(string title, string subtitle, HashSet<string> termParts)
	{
		var titleParts = title.Split(new[] { " ", ",", "." }, StringSplitOptions.RemoveEmptyEntries)
			.Union(subtitle.Split(new[] { " ", ",", "." }, StringSplitOptions.RemoveEmptyEntries))
			.Union(title).Union(subtitle)
			.Select(x => x.ToLowerInvariant()).ToHashSet();
		if (User.HasOperationProfile)
			termParts.Add(User.Appointment.OrgUnit.Number);
		titleParts.IntersectWith(termParts);
		return titleParts.Sum(x => x.Length);
	}

	protected override IEnumerable<AutocompleteItem<Appointment>> ApplyTermToEntity(
		IEnumerable<AutocompleteItem<Appointment>> query) => query;

	protected override IOrderedEnumerable<AutocompleteItem<Appointment>> ApplyOrder(
		IEnumerable<AutocompleteItem<Appointment>> query) => query.OrderByDescending(x => x.RelevanceScore);

	protected override object Convert(Appointment entity) => entity.ToViewDTO();

	protected override List<AutocompleteGroup<Appointment>> GetSourceGroups() => GetOrgGroups()
		.Select(x => { var composition = OrgGroupService.GetComposition(x); return new AutocompleteGroup<Appointment>
		{
			Title = x.Name,
			Subtitle = x.Description,
			Items = composition.Appointments.Union(composition.OrgUnits.Where(o => o.HasBoss)
				.Select(o => o.BossAppointment)).Distinct()
				.Select(a => a.ToAutocompleteItem()).ToList()
		};}).ToList();
}

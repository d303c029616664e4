using Demands.Core.Model;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;

namespace Demands.Services.OrgStructure;

/// <summary>
/// Text search over the organization view: every word of the term must start a word of the name
/// (case ignored). Fired employees, ended appointments and deleted units are not found. Items of the
/// viewer's organization come first, then by name.
/// </summary>
public class OrgStructureSearchService(DemandsOrganizationView orgView) : IOrgStructureSearchService
{
	public Task<List<Appointment>> SearchAppointments(string term, Appointment? viewer = null) =>
		Task.FromResult(FindAppointments(term, viewer).ToList());

	public Task<List<Employee>> SearchEmployees(string term, Appointment? viewer = null) =>
		Task.FromResult(orgView.Employees.Values
			.Where(x => !x.IsFired && Matches(x.GetFullName(), term))
			.OrderByDescending(x => IsOfViewerOrganization(x.MainAppointment!.OrgUnit, viewer))
			.ThenBy(x => x.GetFullName())
			.ToList());

	public Task<List<OrgUnit>> SearchOrgUnits(string term, Appointment? viewer = null) =>
		Task.FromResult(FindOrgUnits(term, viewer).ToList());

	public Task<List<Entity>> SearchOrgUnitsOrAppointments(string term, Appointment? viewer = null) =>
		Task.FromResult(FindOrgUnits(term, viewer).Cast<Entity>().Concat(FindAppointments(term, viewer)).ToList());

	public async Task<List<Entity>> SearchOrgUnitsOrEmployees(string term, Appointment? viewer = null) =>
		FindOrgUnits(term, viewer).Cast<Entity>().Concat(await SearchEmployees(term, viewer)).ToList();

	/// <summary>
	/// An appointment is found by its holder's name or by its post name.
	/// </summary>
	private IEnumerable<Appointment> FindAppointments(string term, Appointment? viewer) =>
		orgView.Appointments.Values
			.Where(x => x.IsActive && (Matches(x.Employee.GetFullName(), term) || Matches(x.PostName, term)))
			.OrderByDescending(x => IsOfViewerOrganization(x.OrgUnit, viewer))
			.ThenBy(x => x.Employee.GetFullName())
			.ThenBy(x => x.PostName);

	private IEnumerable<OrgUnit> FindOrgUnits(string term, Appointment? viewer) =>
		orgView.OrgUnits.Values
			.Where(x => !x.IsDeleted && (Matches(x.Name, term) || Matches(x.ShortName, term)))
			.OrderByDescending(x => IsOfViewerOrganization(x, viewer))
			.ThenBy(x => x.Name);

	private static bool IsOfViewerOrganization(OrgUnit? orgUnit, Appointment? viewer) =>
		viewer?.OrgUnit?.OrganizationOrgUnit is { } organization && orgUnit?.OrganizationOrgUnit == organization;

	private static bool Matches(string? text, string term)
	{
		var words = Words(text);
		return Words(term).All(w => words.Any(x => x.StartsWith(w, StringComparison.Ordinal)));
	}

	private static string[] Words(string? text) =>
		(text ?? "").ToLowerInvariant().Split([' ', ',', '.', '-', '(', ')', '«', '»', '"'], StringSplitOptions.RemoveEmptyEntries);
}

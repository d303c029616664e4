using Demands.Core.Model.Organization;
using Demands.Services.Exceptions;

namespace Demands.Services.OrgStructure;

/// <summary>
/// Substitutions of the organization view.
/// </summary>
public class SubstitutionService(DemandsOrganizationView orgView) : ISubstitutionService
{
	public Substitution Get(Guid id) =>
		orgView.Substitutions.GetValueOrDefault(id) ?? throw new NotFoundException($"Замещение {id} не найдено");

	public Task CreateAsync(Substitution substitution, CancellationToken ct) => CreateAsync([substitution], ct);

	public Task CreateAsync(IEnumerable<Substitution> substitutions, CancellationToken ct) =>
		orgView.SafeUpdate(() => substitutions.ToList().ForEach(orgView.AddSubstitution));

	/// <summary>
	/// In effect today: begun and not yet ended.
	/// </summary>
	public List<Substitution> GetActualOnly() => GetAll().Where(x => IsOn(x, DateOnly.FromDateTime(SystemTime.Today))).ToList();

	/// <summary>
	/// Substitutions of the absentee's appointment, and those in which its employee substitutes, on the date.
	/// </summary>
	public List<Substitution> GetFor(Appointment absentee, DateOnly date) =>
		GetAll()
			.Where(x => x.Appointment.Id == absentee.Id || x.Substitute.Id == absentee.Employee.Id)
			.Where(x => IsOn(x, date))
			.ToList();

	public List<Substitution> GetAll() => orgView.Substitutions.Values.OrderBy(x => x.From).ToList();

	public Task RemoveAsync(IEnumerable<Substitution> substitutions, CancellationToken ct) =>
		orgView.SafeUpdate(() => substitutions.ToList().ForEach(orgView.RemoveSubstitution));

	private static bool IsOn(Substitution substitution, DateOnly date) =>
		DateOnly.FromDateTime(substitution.From) <= date && date <= DateOnly.FromDateTime(substitution.To);
}

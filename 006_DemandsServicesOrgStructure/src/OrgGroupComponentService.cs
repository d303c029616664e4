using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Search;
using OrgStructure.Search;
using Salazki.SearchEngine;

namespace Demands.Services.OrgStructure;

/// <summary>
/// Finds the org tokens a group component can be made of: for each token definition of the component's
/// kind (people, units, appointments), the items whose name has every word of the term.
/// </summary>
public class OrgGroupComponentService(DemandsOrganizationView orgView) : IOrgGroupComponentService
{
	private static readonly Dictionary<string, (OrgGroupComponentType Type, string DisplayName)> Definitions = new()
	{
		[OrgStructureSearchTokens.Person.Id] = (OrgGroupComponentType.Employees, "Сотрудник"),
		[OrgStructureSearchTokens.Person.OrgUnitAndAncestors] = (OrgGroupComponentType.Employees, "Сотрудники подразделения"),
		[OrgStructureSearchTokens.OrgUnit.Id] = (OrgGroupComponentType.OrgUnits, "Подразделение"),
		[OrgStructureSearchTokens.OrgUnit.OrgUnitAndAncestors] = (OrgGroupComponentType.OrgUnits, "Подразделение и вложенные"),
		[OrgStructureSearchTokens.Appointment.Id] = (OrgGroupComponentType.Appointments, "Должность"),
		[OrgStructureSearchTokens.Appointment.OrgUnitAndAncestors] = (OrgGroupComponentType.Appointments, "Должности подразделения"),
	};

	/// <summary>
	/// One group a definition, in the order of <see cref="Definitions"/>; tokens already chosen are left out,
	/// and definitions without a match give no group. Only the given definitions are searched where given.
	/// </summary>
	public Task<List<OrgTokenGroup>> SearchTokens(
		string term, OrgGroupComponentType type, IEnumerable<OrgToken> chosenTokens, ISet<string>? definitions = null)
	{
		var chosen = chosenTokens.ToHashSet();
		var groups = Definitions
			.Where(x => x.Value.Type == type && (definitions == null || definitions.Contains(x.Key)))
			.Select(x =>
			{
				var definition = new TokenDefinition(x.Key, x.Value.DisplayName);
				var tokens = Find(x.Key, term)
					.Select(item => new OrgToken(TokenIds.Of(item.Id), definition, text: item.Text))
					.Where(token => !chosen.Contains(token));
				return new OrgTokenGroup(definition, tokens);
			})
			.Where(x => x.Tokens.Count > 0)
			.ToList();
		return Task.FromResult(groups);
	}

	private IEnumerable<(Guid Id, string? Text)> Find(string definition, string term) => definition switch
	{
		OrgStructureSearchTokens.Person.Id => orgView.Employees.Values
			.Where(x => !x.IsFired && Matches(x.GetFullName(), term))
			.Select(x => (x.Id, (string?)x.GetFullName())),
		OrgStructureSearchTokens.Appointment.Id => orgView.Appointments.Values
			.Where(x => x.IsActive && (Matches(x.Employee.GetFullName(), term) || Matches(x.PostName, term)))
			.Select(x => (x.Id, (string?)$"{x.PostName} ({x.Employee.GetFullName()})")),
		_ => orgView.OrgUnits.Values
			.Where(x => !x.IsDeleted && (Matches(x.Name, term) || Matches(x.DisplayName, term)))
			.Select(x => (x.Id, x.DisplayName ?? x.Name)),
	};

	private static bool Matches(string? text, string term)
	{
		var words = TokenIds.Words(text);
		return TokenIds.Words(term).All(w => words.Any(x => x.StartsWith(w, StringComparison.Ordinal)));
	}
}

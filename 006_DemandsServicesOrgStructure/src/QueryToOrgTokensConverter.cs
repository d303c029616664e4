using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Search;
using OrgStructure.Model;
using OrgStructure.Search;
using Salazki.SearchEngine;

namespace Demands.Services.OrgStructure;

/// <summary>
/// Reads the tokens of a group component's query: each token of the query is one org token, negative
/// when it stands under a NOT. The token id is the search id of the item's Guid; the item is looked up
/// in the organization to give the token its text.
/// </summary>
public class QueryToOrgTokensConverter : IQueryToOrgTokensConverter
{
	private static readonly Dictionary<string, string> DisplayNames = new()
	{
		[OrgStructureSearchTokens.Person.Id] = "Сотрудник",
		[OrgStructureSearchTokens.Person.OrgUnitAndAncestors] = "Сотрудники подразделения",
		[OrgStructureSearchTokens.OrgUnit.Id] = "Подразделение",
		[OrgStructureSearchTokens.OrgUnit.OrgUnitAndAncestors] = "Подразделение и вложенные",
		[OrgStructureSearchTokens.Appointment.Id] = "Должность",
		[OrgStructureSearchTokens.Appointment.OrgUnitAndAncestors] = "Должности подразделения",
	};

	public Task<List<OrgToken>> GetTokens(Query query, Organization organization)
	{
		var texts = GetTexts(organization);
		var tokens = new List<OrgToken>();
		Collect(query, false);
		return Task.FromResult(tokens);

		void Collect(Query part, bool negated)
		{
			if (part.Kind == QueryKind.HasToken)
			{
				var definition = new TokenDefinition(part.Definition!, DisplayNames.GetValueOrDefault(part.Definition!, part.Definition!));
				tokens.Add(new OrgToken(part.TokenId, definition, negated, texts.GetValueOrDefault(part.TokenId)));
			}

			foreach (var operand in part.Operands)
			{
				Collect(operand, negated ^ (part.Kind == QueryKind.Not));
			}
		}
	}

	/// <summary>
	/// Names of people, units and appointments by the token id of their Guid.
	/// </summary>
	private static Dictionary<long, string> GetTexts(Organization organization)
	{
		var texts = new Dictionary<long, string>();
		foreach (var person in organization.People)
		{
			texts.TryAdd(TokenIds.Of(person.Id), string.Join(" ", new[] { person.LastName, person.FirstName, person.MiddleName }.Where(x => !string.IsNullOrEmpty(x))));
			foreach (var appointment in person.Appointments)
			{
				texts.TryAdd(TokenIds.Of(appointment.Id), $"{appointment.StaffPosition.PostName} ({person.LastName})");
			}
		}

		foreach (var orgUnit in organization.OrgUnits)
		{
			texts.TryAdd(TokenIds.Of(orgUnit.Id), orgUnit.DisplayName ?? orgUnit.Name);
		}

		return texts;
	}
}

using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Services.LanguageUtils;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Services.OrgStructure;

/// <summary>
/// Names of org units in the genitive case, declined by the declension service.
/// </summary>
public class OrgTextFormatter(IDeclensionService declensionService) : IOrgTextFormatter
{
	public string GetGenetiveOrgUnitName(OrgUnit orgUnit) =>
		declensionService.Phrase(orgUnit.Name ?? "", DeclensionCase.Genitive);

	/// <summary>
	/// "бухгалтерии, юридического отдела и склада": each unit once, in the given order.
	/// </summary>
	public string GetCombinedOrgUnitNames(IEnumerable<OrgUnit> orgUnits)
	{
		var names = orgUnits.Distinct().Select(GetGenetiveOrgUnitName).ToList();
		return names.Count < 2 ? names.FirstOrDefault() ?? "" : $"{string.Join(", ", names[..^1])} и {names[^1]}";
	}

	public List<string> GetOrgUnitNameGroups(IEnumerable<Appointment> appointments) =>
		GetOrgUnitNameGroups(appointments.Where(x => x.OrgUnit != null).Select(x => x.OrgUnit!));

	/// <summary>
	/// One line per organization: its units combined, followed by the organization's name (not declined)
	/// where the units are not the organization itself.
	/// </summary>
	public List<string> GetOrgUnitNameGroups(IEnumerable<OrgUnit> orgUnits) =>
		orgUnits.Distinct()
			.GroupBy(x => x.OrganizationOrgUnit ?? x)
			.Select(x =>
			{
				var units = x.Where(u => u != x.Key).ToList();
				return units.Count == 0
					? GetGenetiveOrgUnitName(x.Key)
					: $"{GetCombinedOrgUnitNames(units)} {x.Key.ShortName ?? x.Key.Name}";
			})
			.ToList();
}

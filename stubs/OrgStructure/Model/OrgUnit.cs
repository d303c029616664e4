// Stand-in for the outside org-structure service (OrgStructure.Model): org units and their hierarchy.
using System.Text.Json.Serialization;

namespace OrgStructure.Model;

/// <summary>
/// Root is 0: the organization the service belongs to.
/// </summary>
public enum OrgUnitLevel
{
	Root,
	Organization,
	Default
}

public class OrgUnit : IOrgItem
{
	public Guid Id { get; set; }

	public OrgItemType OrgItemType => OrgItemType.OrgUnit;

	public string? ExternalId { get; set; }

	public string Name { get; set; } = "";

	public string? ShortName { get; set; }

	public string? DisplayName { get; set; }

	/// <summary>
	/// Type code: Organization, Division, Department...
	/// </summary>
	public string? Type { get; set; }

	public bool IsDeleted { get; set; }

	[JsonPropertyName("description")]
	public string? Desription { get; set; }

	public OrgUnitLevel Level { get; set; } = OrgUnitLevel.Default;

	public string? Number { get; set; }

	/// <summary>
	/// Taxpayer number and registration reason code of an organization.
	/// </summary>
	public string? Inn { get; set; }

	public string? Kpp { get; set; }

	public List<WorkSchedule> WorkSchedules { get; set; } = [];

	public OrgUnit? Parent { get; internal set; }

	/// <summary>
	/// The head's staff position.
	/// </summary>
	public StaffPosition? Chief { get; internal set; }

	[JsonInclude]
	internal Guid? ParentId { get; set; }

	[JsonInclude]
	internal Guid? ChiefId { get; set; }

	/// <summary>
	/// Parent first, then up to the root.
	/// </summary>
	public IEnumerable<OrgUnit> GetAllParentOrgUnits()
	{
		for (var unit = Parent; unit != null; unit = unit.Parent)
		{
			yield return unit;
		}
	}
}

public class WorkSchedule
{
	public string? Description { get; set; }

	public TimeSpan? StartTime { get; set; }

	public TimeSpan? FinishTime { get; set; }

	public TimeSpan? BreakStartTime { get; set; }

	public TimeSpan? BreakFinishTime { get; set; }

	public TimeSpan? MinBreakDuration { get; set; }

	public TimeSpan? MaxBreakDuration { get; set; }
}

public static class OrgUnitExtentions
{
	/// <summary>
	/// The top-level unit the unit belongs to: itself when it sits right under an organization (or is one),
	/// else the ancestor that does; a sector of a department gives the department.
	/// </summary>
	public static OrgUnit GetHiLevelOrgUnit(this OrgUnit orgUnit)
	{
		var unit = orgUnit;
		while (unit.Level == OrgUnitLevel.Default && unit.Parent is { Level: OrgUnitLevel.Default } parent)
		{
			unit = parent;
		}

		return unit;
	}

	/// <summary>
	/// The nearest unit, itself included, that is an organization or the root.
	/// </summary>
	public static OrgUnit GetOrganizationOrgUnit(this OrgUnit orgUnit) =>
		new[] { orgUnit }.Concat(orgUnit.GetAllParentOrgUnits())
			.FirstOrDefault(x => x.Level != OrgUnitLevel.Default)
		?? orgUnit.GetAllParentOrgUnits().LastOrDefault()
		?? orgUnit;
}

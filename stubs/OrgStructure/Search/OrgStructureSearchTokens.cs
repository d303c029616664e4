// Stand-in for the outside org-structure service (OrgStructure.Search): names of the org search token definitions.
namespace OrgStructure.Search;

/// <summary>
/// "X.Id" matches the item itself; "X.OrgUnitAndAncestors" holds the unit of an X and the units above it,
/// so a token naming a unit matches the X found in that unit or below it.
/// </summary>
public static class OrgStructureSearchTokens
{
	internal const string OrgUnitAndAncestorsSuffix = ".OrgUnitAndAncestors";

	public static class Person
	{
		public const string Id = "Person.Id";
		public const string OrgUnitAndAncestors = "Person" + OrgUnitAndAncestorsSuffix;
	}

	public static class OrgUnit
	{
		public const string Id = "OrgUnit.Id";
		public const string OrgUnitAndAncestors = "OrgUnit" + OrgUnitAndAncestorsSuffix;
	}

	public static class Appointment
	{
		public const string Id = "Appointment.Id";
		public const string OrgUnitAndAncestors = "Appointment" + OrgUnitAndAncestorsSuffix;
	}
}

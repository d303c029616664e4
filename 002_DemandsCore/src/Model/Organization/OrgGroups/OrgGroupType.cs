namespace Demands.Core.Model.Organization.OrgGroups
{
    /// <summary>
    /// Custom is 0, so an unset group type reads as Custom.
    /// </summary>
    public enum OrgGroupType
    {
        Custom,
        Predefined,

        // Aliases: names other parts use for the members above (same values).
        Dynamic = Predefined // set and read by 004 OrgGroupsSeeder: seeded groups
    }
}

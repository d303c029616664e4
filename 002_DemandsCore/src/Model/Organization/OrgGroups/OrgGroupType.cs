namespace Demands.Core.Model.Organization.OrgGroups
{
    /// <summary>
    /// Custom is 0, so an unset group type reads as Custom.
    /// </summary>
    public enum OrgGroupType
    {
        Custom,
        Predefined
    }
}

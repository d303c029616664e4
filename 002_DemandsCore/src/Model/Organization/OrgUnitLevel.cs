namespace Demands.Core.Model.Organization;

/// <summary>
/// Values rise from Root at 0 to Bottom at 3.
/// </summary>
public enum OrgUnitLevel
{
    Root,
    Top,
    Middle,
    Bottom
}

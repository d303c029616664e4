namespace Demands.Core.Model.Organization;

/// <summary>
/// Male is 0, so an unset Gender reads as Male.
/// </summary>
public enum Gender
{
    Male,
    Female
}

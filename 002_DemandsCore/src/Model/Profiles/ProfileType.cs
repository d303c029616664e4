namespace Demands.Core.Model.Profiles;

/// <summary>
/// Personal is 0, so an unset profile type reads as Personal.
/// </summary>
public enum ProfileType
{
    Personal,
    Assistant,
    Substitute,
    Successor
}

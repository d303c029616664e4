namespace Demands.Core.Model.DocumentTypes;

/// <summary>
/// Enabled is 0, so an unset behavior reads as Enabled.
/// </summary>
public enum CoordinationBehaviour
{
    Enabled,
    EnabledExternalOnly,
    Disabled
}

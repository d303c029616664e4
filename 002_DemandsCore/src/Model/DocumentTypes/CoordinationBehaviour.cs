namespace Demands.Core.Model.DocumentTypes;

/// <summary>
/// Enabled is 0, so an unset behavior reads as Enabled.
/// </summary>
public enum CoordinationBehaviour
{
    Enabled,
    EnabledExternalOnly,
    Disabled,

    // Aliases: names other parts use for the members above (same values).
    CoordinationWithAttachments = Enabled, // default of DocumentTypeFactory
    Inner = EnabledExternalOnly, // read by StartApprovement: internal documents are not coordinated
    Custom = Disabled // read by StartApprovement: never coordinates
}

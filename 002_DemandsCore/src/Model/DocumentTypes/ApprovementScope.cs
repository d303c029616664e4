namespace Demands.Core.Model.DocumentTypes;

/// <summary>
/// InternalOrExternal is 0, so an unset scope reads as InternalOrExternal.
/// </summary>
public enum ApprovementScope
{
    InternalOrExternal,
    ExternalOnly,
}

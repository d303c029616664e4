/*
 * Three auto-implement modes: enabled with manual selection, enabled automatically, or disabled.
 */
namespace Demands.Core.Model.DocumentTypes;

public enum AutoImplementBehavior
{
    EnabledManualSelect,
    EnabledAuto,
    Disabled
}

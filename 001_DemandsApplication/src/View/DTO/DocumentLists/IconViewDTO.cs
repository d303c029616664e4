/*
 * Icon descriptor for task list rows: an icon enum name, a tooltip and an attention type.
 * Implementation states map to shared preset instances, and any other value maps to a fresh circle
 * icon with the state's display name as tooltip.
 */
using Demands.Core.Model.Signatures;

namespace Demands.Application.View.DTO.DocumentLists;

public class IconViewDTO
{
    /// <summary>
    /// Presets are shared and their properties have public setters, so a caller that changes one
    /// changes it everywhere it is used.
    /// </summary>
    public static readonly IconViewDTO Downloaded = new(StatusIcon.Download, AttentionType.Normal, "Скачано");
    /// <summary>
    /// NotStarted and Pending both use the right flag icon and differ only by tooltip.
    /// </summary>
    public static readonly IconViewDTO ImplementationStateNotStarted = new(StatusIcon.FlagRight, AttentionType.Normal, ImplementationState.NotStarted.GetDisplayName());
    public static readonly IconViewDTO ImplementationStatePending = new(
        StatusIcon.FlagRight,
        AttentionType.Normal,
        ImplementationState.Pending.GetDisplayName());
    public static readonly IconViewDTO ImplementationStateStarted = new(
        StatusIcon.Watch,
        AttentionType.Normal,
        ImplementationState.Started.GetDisplayName());
    public static readonly IconViewDTO ImplementationStateImplemented = new(
        StatusIcon.TickInsideCircle,
        AttentionType.Success,
        ImplementationState.Implemented.GetDisplayName());
    public static readonly IconViewDTO ImplementationStateRefused = new(
        StatusIcon.Cross,
        AttentionType.Normal,
        ImplementationState.Refused.GetDisplayName());
    public static readonly IconViewDTO ImplementationStateRevoked = new(
        StatusIcon.FullTurnLeft,
        AttentionType.Normal,
        ImplementationState.Revoked.GetDisplayName());
    /// <summary>
    /// ImplementationStates never returns this preset; it is reached only by name.
    /// </summary>
    public static readonly IconViewDTO ImplementationDelegated = new(
        StatusIcon.ArrowRight,
        AttentionType.Normal,
        "Исполнение делегировано");

    public static IconViewDTO Default(string tooltip)
    {
        return new IconViewDTO(StatusIcon.Circle, AttentionType.Normal, tooltip);
    }

    /// <summary>
    /// Example: Refused yields a cross with Normal attention and Revoked a left-turn arrow; an
    /// unlisted value falls through to Default.
    /// </summary>
    public static IconViewDTO ImplementationStates(ImplementationState state)
    {
        return state switch
        {
            ImplementationState.NotStarted => ImplementationStateNotStarted,
            ImplementationState.Pending => ImplementationStatePending,
            ImplementationState.Started => ImplementationStateStarted,
            ImplementationState.Implemented => ImplementationStateImplemented,
            ImplementationState.Refused => ImplementationStateRefused,
            ImplementationState.Revoked => ImplementationStateRevoked,
            _ => Default(state.GetDisplayName())
        };
    }

    public string Name { get; set; }
    public string Tooltip { get; set; }
    public AttentionType AttentionType { get; set; }

    /// <summary>
    /// Private, so icon-based instances come only from the presets and Default; the icon is stored
    /// as its enum name string.
    /// </summary>
    private IconViewDTO(StatusIcon icon, AttentionType attentionType, string tooltip)
    {
        Name = icon.ToString();
        Tooltip = tooltip;
        AttentionType = attentionType;
    }

    /// <summary>
    /// Leaves every property null or at its default.
    /// </summary>
    public IconViewDTO()
    {
    }
}

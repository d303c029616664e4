/*
 * Six palette color variants; an unset value defaults to Primary, the zero member.
 */
namespace Demands.Application.View.DTO.DocumentLists;

public enum PaletteColorVariant
{
    Primary,
    Secondary,
    Neutral,
    Success,
    Warning,
    Danger
}

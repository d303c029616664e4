/*
 * Five attention levels; an unset value defaults to Normal, the zero member.
 */
namespace Demands.Application.View.DTO.DocumentLists;

public enum AttentionType
{
    Normal,
    Warning,
    Danger,
    Success,
    Primary
}

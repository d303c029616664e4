/*
 * Holds the text and attention type shared by status DTOs, as readonly fields set once through
 * derived constructors.
 */
namespace Demands.Application.View.DTO.DocumentLists;

public abstract class BaseStatusViewDTO : ViewDTO
{
    public readonly string Text;
    public readonly AttentionType ColorVariant;

    protected BaseStatusViewDTO(string text, AttentionType colorVariant)
    {
        Text = text;
        ColorVariant = colorVariant;
    }
}

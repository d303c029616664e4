/*
 * Small text badge with a palette color, set only through its constructors.
 */
using Demands.Application.View.DTO;

namespace Demands.Application.View.DTO.DocumentLists;

public class BadgeViewDTO : ViewDTO
{
    public string Text { get; private set; }
    public PaletteColorVariant ColorVariant { get; private set; }

    /// <summary>
    /// Leaves Text null and ColorVariant at its enum default.
    /// </summary>
    public BadgeViewDTO()
    {
    }

    /// <summary>
    /// Defaults the color to Neutral.
    /// </summary>
    public BadgeViewDTO(string text) : this(text, PaletteColorVariant.Neutral)
    {
    }

    public BadgeViewDTO(string text, PaletteColorVariant colorVariant)
    {
        Text = text;
        ColorVariant = colorVariant;
    }
}

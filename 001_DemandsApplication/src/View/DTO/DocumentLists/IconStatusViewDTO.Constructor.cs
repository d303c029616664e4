namespace Demands.Application.View.DTO.DocumentLists;

public partial class IconStatusViewDTO
{
    /// <summary>
    /// The icon travels by its enum name.
    /// </summary>
    public IconStatusViewDTO(StatusIcon icon, AttentionType colorVariant, string text)
        : base(text, colorVariant)
    {
        IconName = icon.ToString();
    }
}

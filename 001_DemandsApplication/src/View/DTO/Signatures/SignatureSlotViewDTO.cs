/*
 * Signature slot shown as an icon, a title, subtitles and a comment; the constructor starts
 * Subtitles as an empty array.
 */
using Demands.Application.View.DTO.DocumentLists;
namespace Demands.Application.View.DTO.Signatures;
public class SignatureSlotViewDTO : ViewDTO
{
    public Guid Id { get; set; }
    public IconViewDTO Icon { get; set; }
    public string Title { get; set; } // Роль, должность
    public string[] Subtitles { get; set; } // ФИО, подразделение
    public string Comment { get; set; }

    public SignatureSlotViewDTO()
    {
        Subtitles = [];
    }
}

/*
 * API form of a note sticker; it declares no members beyond ApiDTO.
 */
namespace Demands.DTO.DocumentDetails;

public class NoteStickerApiDTO : ApiDTO
{
}

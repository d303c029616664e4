/*
 * API form of document information; it declares no members beyond ApiDTO.
 */
namespace Demands.DTO.DocumentDetails;

public class DocumentInfoApiDTO : ApiDTO
{
}

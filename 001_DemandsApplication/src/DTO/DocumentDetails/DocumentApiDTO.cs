/*
 * API form of a document; it declares no members beyond ApiDTO.
 */
namespace Demands.DTO.DocumentDetails;

public class DocumentApiDTO : ApiDTO
{
}

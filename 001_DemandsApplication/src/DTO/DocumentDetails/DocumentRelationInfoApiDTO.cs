/*
 * API form of a document relation's information; it declares no members beyond ApiDTO.
 */
namespace Demands.DTO.DocumentDetails;

public class DocumentRelationInfoApiDTO : ApiDTO
{
}

/*
 * Request data: a document id and the signature slot list types wanted.
 */
namespace Demands.Application.View.DTO.Signatures;

public class GetSignatureSlotListsViewDTO
{
    public System.Guid DocumentId { get; set; }
    public List<SignatureSlotListType> SignatureSlotListTypes { get; set; }
}

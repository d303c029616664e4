namespace Demands.DTO.DocumentDetails;

public class DocumentDetailsApiDTO : ApiDTO
{
}

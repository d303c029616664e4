namespace Demands.DTO.DocumentDetails;

public class DocumentHistoryItemApiDTO : ApiDTO
{
}

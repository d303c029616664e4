namespace Demands.DTO.DocumentDetails;

public class DownloadDocumentApiDTO : ApiDTO
{
}

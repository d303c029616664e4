namespace Demands.DTO.DocumentDetails;

public class AttachmentApiDTO : ApiDTO
{
}

/*
 * Push message about expired documents, stamped with its creation time.
 */
namespace Demands.Application.View.DTO.Push;

public class ExpiredDocumentsMessageViewDTO : PushMessageViewDTO
{
    public DateTime CreateTime { get; set; }
}

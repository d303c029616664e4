/*
 * Push message about one changed document, giving the document id, title and type id, and
 * optionally a profile history item id.
 */
namespace Demands.Application.View.DTO.Push;

public class DocumentChangedMessageViewDTO : PushMessageViewDTO
{
    public Guid? ProfileHistoryItemId { get; set; }

    public Guid DocumentId { get; set; }
    public string? DocumentTitle { get; set; }
    public Guid DocumentTypeId { get; set; }
}

/*
 * Attachment download query that also carries a discussion message id.
 */
namespace Demands.Application.View.DTO.Queries.Discussion;

public class DownloadDiscussionAttachmentQueryViewDTO : DownloadAttachmentQueryViewDTO
{
    public Guid DiscussionMessageId { get; set; }
}

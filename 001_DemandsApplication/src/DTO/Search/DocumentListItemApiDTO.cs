/*
 * One row of a document search result: id, number, title, creation date and deadline, type,
 * author, state, security classification, and counts of attachments and discussion messages, so a
 * list can be shown without loading each document.
 */
using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.DTO.Search;

public class DocumentListItemApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public string Number { get; set; }

    public string Title { get; set; }

    public DateTime CreateDate { get; set; }

    public DateTime? Deadline { get; set; }

    public Guid TypeId { get; set; }

    public string TypeName { get; set; }

    public Guid AuthorId { get; set; }

    public DocumentState State { get; set; }

    public SecurityClassification SecurityClassification { get; set; }

    public int AttachmentsCount { get; set; }

    public int DiscussionMessagesCount { get; set; }
}

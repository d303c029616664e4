using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.DTO.DocumentDetails;

/// <summary>
/// A document as the public API shows it: the type, author profile and attachments by id.
/// </summary>
public class DocumentDetailsApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public string Number { get; set; }

    public string Title { get; set; }

    public string Text { get; set; }

    public Guid TypeId { get; set; }

    public string TypeName { get; set; }

    public DocumentState State { get; set; }

    public DateTime CreateDate { get; set; }

    public DateTime? Deadline { get; set; }

    public Guid AuthorProfileId { get; set; }

    public SecurityClassification SecurityClassification { get; set; }

    public List<AttachmentApiDTO> Attachments { get; set; } = [];
}

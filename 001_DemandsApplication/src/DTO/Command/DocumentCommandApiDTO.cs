namespace Demands.DTO.Command;

/// <summary>
/// Base of the document commands of the public API: the document and the acting profile by id.
/// </summary>
public abstract class DocumentCommandApiDTO : ApiDTO
{
    public Guid? DocumentId { get; set; }

    public Guid? ProfileId { get; set; }
}

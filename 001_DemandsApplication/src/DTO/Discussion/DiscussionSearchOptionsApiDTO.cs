namespace Demands.DTO.Discussion;

/// <summary>
/// The messages of one document that the caller may see.
/// </summary>
public class DiscussionSearchOptionsApiDTO : ApiDTO
{
    public Guid DocumentId { get; set; }
}

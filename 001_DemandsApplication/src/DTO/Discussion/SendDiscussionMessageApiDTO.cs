namespace Demands.DTO.Discussion;

/// <summary>
/// A new message of a document's discussion; without receivers it goes to everyone.
/// </summary>
public class SendDiscussionMessageApiDTO : ApiDTO
{
    public Guid DocumentId { get; set; }

    public string Text { get; set; }

    public List<DiscussionMessageReceiverApiDTO> Receivers { get; set; } = [];

    public Guid? QuoteId { get; set; }
}

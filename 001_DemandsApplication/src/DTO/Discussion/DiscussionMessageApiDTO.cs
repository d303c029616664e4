/*
 * A discussion message as the API returns it: its document, text, times, sender profile and
 * receivers.
 */
namespace Demands.DTO.Discussion;

public class DiscussionMessageApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public Guid DocumentId { get; set; }

    public string Text { get; set; }

    public DateTime CreateTime { get; set; }

    /// <summary>
    /// Null until the message is edited; the edit handler sets it on every change.
    /// </summary>
    public DateTime? UpdateTime { get; set; }

    public Guid SenderProfileId { get; set; }

    public List<DiscussionMessageReceiverApiDTO> Receivers { get; set; } = [];
}

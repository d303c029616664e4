namespace Demands.DTO.Discussion;

public class DiscussionMessageReceiverApiDTO : ApiDTO
{
}

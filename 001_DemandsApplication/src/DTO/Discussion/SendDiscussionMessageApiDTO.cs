namespace Demands.DTO.Discussion;

public class SendDiscussionMessageApiDTO : ApiDTO
{
}

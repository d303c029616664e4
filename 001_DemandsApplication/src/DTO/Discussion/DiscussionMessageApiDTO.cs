namespace Demands.DTO.Discussion;

public class DiscussionMessageApiDTO : ApiDTO
{
}

namespace Demands.DTO.Discussion;

public class DiscussionSearchOptionsApiDTO : ApiDTO
{
}

namespace Demands.DTO.Search;

public class TokenSearchOptionsApiDTO : ApiDTO
{
}

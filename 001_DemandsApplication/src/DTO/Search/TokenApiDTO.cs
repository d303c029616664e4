namespace Demands.DTO.Search;

public class TokenApiDTO : ApiDTO
{
}

namespace Demands.DTO.Search;

public class TokenDefinitionApiDTO : ApiDTO
{
}

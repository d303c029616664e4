/*
 * A search token type as the API offers it: name, display name and description.
 */
namespace Demands.DTO.Search;

public class TokenDefinitionApiDTO : ApiDTO
{
    public string Name { get; set; }

    public string DisplayName { get; set; }

    public string Description { get; set; }
}

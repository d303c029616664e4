/*
 * Token definition with a name, a display name and a description.
 */
namespace Demands.Application.View.DTO.Search;

public class TokenDefinitionViewDTO : ViewDTO
{
    public string Name { get; set; }
    public string DisplayName { get; set; }
    public string Description { get; set; }
}

/*
 * Search options with a tab, tokens, an optional group, Skip and Count; unlike the query types it
 * is not a ViewDTO, and its constructor starts Tokens empty.
 */
namespace Demands.Application.View.DTO.Search;

public class ListSearchOptionsViewDTO
{
    public Guid TabId { get; set; }
    public List<TokenViewDTO> Tokens { get; set; }
    public string? Group { get; set; }
    public int Skip { get; set; }
    public int Count { get; set; }

    public ListSearchOptionsViewDTO()
    {
        Tokens = new List<TokenViewDTO>();
    }
}

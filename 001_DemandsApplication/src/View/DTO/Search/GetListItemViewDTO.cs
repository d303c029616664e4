/*
 * Request data for one list item: a document, a tab and an optional group; the constructor creates
 * an empty token list.
 */
namespace Demands.Application.View.DTO.Search;

public class GetListItemViewDTO : ViewDTO
{
    public Guid DocumentId { get; set; }
    public Guid TabId { get; set; }
    public string? Group { get; set; }
    public List<TokenViewDTO> Tokens { get; set; }

    public GetListItemViewDTO()
    {
        Tokens = new List<TokenViewDTO>();
    }
}

/*
 * Request data for the suggested tokens of a section tab; the constructor creates an empty token
 * list.
 */
namespace Demands.Application.View.DTO.Search;

public class GetTabSuggestedTokensViewDTO : ViewDTO
{
    public Guid SectionId { get; set; }
    public Guid TabId { get; set; }
    public List<TokenViewDTO> Tokens { get; set; }

    public GetTabSuggestedTokensViewDTO()
    {
        Tokens = new List<TokenViewDTO>();
    }
}

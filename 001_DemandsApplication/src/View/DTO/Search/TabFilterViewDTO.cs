/*
 * Filter view for one tab: suggested tokens grouped under their definitions, plus suggested and
 * remaining search queries; the constructor creates all three lists empty.
 */
namespace Demands.Application.View.DTO.Search;

public class TabFilterViewDTO : ViewDTO
{
    public Guid TabId { get; set; }
    public List<TokenGroupViewDTO> SuggestedTokens { get; set; }
    public List<SearchQueryViewDTO> SuggestedSearchQueries { get; set; }
    public List<SearchQueryViewDTO> RestSearchQueries { get; set; }

    public TabFilterViewDTO()
    {
        SuggestedTokens = new List<TokenGroupViewDTO>();
        SuggestedSearchQueries = new List<SearchQueryViewDTO>();
        RestSearchQueries = new List<SearchQueryViewDTO>();
    }
}

/*
 * Section editing view that offers both suggested and complete lists of search queries and of
 * token definitions; the constructor starts all four lists empty, so callers can add to them
 * without null checks.
 */
namespace Demands.Application.View.DTO.Search;

public class SectionEditViewDTO : ViewDTO
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public List<SearchQueryViewDTO> SuggestedSearchQueries { get; set; }
    public List<SearchQueryViewDTO> AllSearchQueries { get; set; }
    public List<TokenDefinitionViewDTO> SuggestedTokenDefinitions { get; set; }
    public List<TokenDefinitionViewDTO> AllTokenDefinitions { get; set; }

    public SectionEditViewDTO()
    {
        SuggestedSearchQueries = new List<SearchQueryViewDTO>();
        AllSearchQueries = new List<SearchQueryViewDTO>();
        SuggestedTokenDefinitions = new List<TokenDefinitionViewDTO>();
        AllTokenDefinitions = new List<TokenDefinitionViewDTO>();
    }
}

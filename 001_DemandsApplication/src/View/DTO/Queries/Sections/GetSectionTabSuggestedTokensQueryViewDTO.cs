/*
 * Query for the suggested tokens of a section tab, given a token list that starts null.
 */
using Demands.Application.View.DTO.Search;

namespace Demands.Application.View.DTO.Queries.Sections;

public class GetSectionTabSuggestedTokensQueryViewDTO : QueryViewDTO
{
    public Guid SectionId { get; set; }
    public Guid TabId { get; set; }
    public List<TokenViewDTO> Tokens { get; set; }
}

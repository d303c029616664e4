/*
 * Text-token query that pairs a search term with the selected tokens.
 */
using Demands.Application.View.DTO.Search;

namespace Demands.Application.View.DTO.Queries.Sections;

public class GetSectionTextTokenQueryViewDTO : QueryViewDTO
{
    public string Term { get; set; }
    public List<TokenViewDTO> SelectedTokens { get; set; }
}

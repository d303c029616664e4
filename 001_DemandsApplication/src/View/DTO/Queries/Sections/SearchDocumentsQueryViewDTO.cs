/*
 * Document search query: a tab, tokens, an optional group, and Skip and Count integers for paging;
 * Tokens starts null.
 */
using Demands.Application.View.DTO.Search;

namespace Demands.Application.View.DTO.Queries.Sections;

public class SearchDocumentsQueryViewDTO : QueryViewDTO
{
    public Guid TabId { get; set; }
    public List<TokenViewDTO> Tokens { get; set; }
    public string? Group { get; set; }
    public int Skip { get; set; }
    public int Count { get; set; }
}

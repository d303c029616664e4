/*
 * Query for task list item groups, given a document, a tab, an optional group and tokens; Tokens
 * starts null.
 */
using Demands.Application.View.DTO.Search;

namespace Demands.Application.View.DTO.Queries.Sections;

public class GetTaskListItemGroupsQueryViewDTO : QueryViewDTO
{
    public Guid DocumentId { get; set; }
    public Guid TabId { get; set; }
    public string? Group { get; set; }
    public List<TokenViewDTO> Tokens { get; set; }
}

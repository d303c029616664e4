/*
 * Bundles the search-query requests a client may issue, one get query plus create, update and
 * remove commands; each is nullable and left null when not offered.
 */
using Demands.Application.View.DTO.Command.SearchQuery;
using Demands.Application.View.DTO.Queries.Search;

namespace Demands.Application.View.DTO.Search;

public class SearchQuerySettingsViewDTO : ViewDTO
{
    public GetSearchQueryQueryViewDTO? GetSearchQueryQuery { get; set; }
    public CreateSearchQueryCommandViewDTO? CreateSearchQueryCommand { get; set; }
    public UpdateSearchQueryCommandViewDTO? UpdateSearchQueryCommand { get; set; }
    public RemoveSearchQueryCommandViewDTO? RemoveSearchQueryCommand { get; set; }
}

/*
 * Query that fetches one saved search query by its id.
 */
namespace Demands.Application.View.DTO.Queries.Search;

public class GetSearchQueryQueryViewDTO : QueryViewDTO
{
    public Guid SearchQueryId { get; set; }
}

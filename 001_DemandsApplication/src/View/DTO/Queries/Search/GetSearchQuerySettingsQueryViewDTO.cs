/*
 * Search-query settings query carrying only the inherited profile id.
 */
using Demands.Request;

namespace Demands.Application.View.DTO.Queries.Search;

public class GetSearchQuerySettingsQueryViewDTO : QueryViewDTO
{
}

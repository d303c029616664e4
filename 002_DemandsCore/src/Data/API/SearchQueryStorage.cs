/*
 * Converts a SearchQuery to its data DTO and records a create, update or delete of it through
 * ChangeStorage.
 */
using Demands.Core.Data.Extensions;
using Demands.Core.Model.Search;

namespace Demands.Core.Data.API;

public static class SearchQueryStorage
{
	public static void Create(SearchQuery query)
	{
		ChangeStorage.Create(query.ToDataDTO());
	}

	public static void Update(SearchQuery query)
	{
		ChangeStorage.Update(query.ToDataDTO());
	}

	public static void Delete(SearchQuery query)
	{
		ChangeStorage.Delete(query.ToDataDTO());
	}
}

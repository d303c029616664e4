/*
 * Looks up a saved query by id among those the base class's GetSearchQueries returns and converts
 * it with the base ToViewDTO.
 */
using Demands.Application.View.DTO.Queries.Search;
using Demands.Application.View.QueryHandlers.Sections;
using Demands.Core.Data.Interfaces;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Search;

namespace Demands.Application.View.QueryHandlers.Search
{
	/// <summary>
	/// One of the user's saved search queries, by id; another's is not his to read.
	/// </summary>
	public class GetSearchQueryQueryViewHandler : SectionQueryHandler<GetSearchQueryQueryViewDTO>
	{
		private readonly ISearchQueryDataService _searchQueries;

		public GetSearchQueryQueryViewHandler(IUserService userService, SectionCache sectionCache, ISearchQueryDataService searchQueries)
			: base(userService, sectionCache)
		{
			_searchQueries = searchQueries;
		}

		protected override async Task<object> ExecuteQuery(GetSearchQueryQueryViewDTO query, CancellationToken ct)
		{
			// SingleOrDefault throws if two queries share the id. An id that is not among them
			// raises ValidationException rather than returning null.
			var searchQuery = (await GetSearchQueries(_searchQueries, ct)).SingleOrDefault(x => x.Id == query.SearchQueryId)
				?? throw new ValidationException("Поисковый запрос не найден");
			return ToViewDTO(searchQuery);
		}
	}
}

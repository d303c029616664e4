using Demands.Application.View.DTO.Search;
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Core.Data.Interfaces;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Search;

namespace Demands.Application.View.QueryHandlers.Sections
{
	/// <summary>
	/// The options of a search named by an alias: the user's saved query of that name (case
	/// ignored), run over all his documents from the first page.
	/// </summary>
	public class GetSearchDocumentOptionsByAliasQueryViewHandler : SectionQueryHandler<GetSearchDocumentOptionsByAliasQueryViewDTO>
	{
		private const int PageSize = 20;

		private readonly ISearchQueryDataService _searchQueries;

		public GetSearchDocumentOptionsByAliasQueryViewHandler(IUserService userService, SectionCache sectionCache, ISearchQueryDataService searchQueries)
			: base(userService, sectionCache)
		{
			_searchQueries = searchQueries;
		}

		protected override async Task<object> ExecuteQuery(GetSearchDocumentOptionsByAliasQueryViewDTO query, CancellationToken ct)
		{
			var searchQuery = (await GetSearchQueries(_searchQueries, ct)).FirstOrDefault(x => string.Equals(x.Name, query.Alias, StringComparison.OrdinalIgnoreCase))
				?? throw new ValidationException($"Поиск \"{query.Alias}\" не найден");
			return new ListSearchOptionsViewDTO
			{
				TabId = WellKnownSection.All.AllDocumentsTabId,
				Tokens = ToViewDTO(searchQuery).Tokens,
				Count = PageSize
			};
		}
	}
}

/*
 * Resolves a section and one of its tabs, and asks the search service which tokens the section's
 * suggested definitions offer given the tab's own tokens. It also splits the user's saved queries
 * into those the section suggests and the rest.
 */
using Demands.Application.View.DTO.Search;
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Core.Data.Interfaces;
using Demands.Services;
using Demands.Services.Search;

namespace Demands.Application.View.QueryHandlers.Sections
{
	/// <summary>
	/// The filter of a tab: the tokens it suggests, the saved queries its section suggests and the
	/// user's other saved queries.
	/// </summary>
	public class GetSectionTabFilterQueryViewHandler : SectionQueryHandler<GetSectionTabFilterQueryViewDTO>
	{
		private readonly DocumentSearchService _searchService;
		private readonly ISearchQueryDataService _searchQueries;

		public GetSectionTabFilterQueryViewHandler(IUserService userService, SectionCache sectionCache, DocumentSearchService searchService,
			ISearchQueryDataService searchQueries) : base(userService, sectionCache)
		{
			_searchService = searchService;
			_searchQueries = searchQueries;
		}

		protected override async Task<object> ExecuteQuery(GetSectionTabFilterQueryViewDTO query, CancellationToken ct)
		{
			var section = await GetSection(query.SectionId, ct);
			var tab = GetTab(section, query.TabId);
			var suggestedTokens = await _searchService.GetSuggestedTokens(tab.Tokens, section.SuggestedTokenDefinitions, ct: ct);
			// A set of the suggested ids lets the rest list drop every query the section already
			// suggests, so no query appears in both lists.
			var suggestedIds = section.SuggestedSearchQueries.Select(x => x.Id).ToHashSet();
			return new TabFilterViewDTO
			{
				TabId = tab.Id,
				SuggestedTokens = suggestedTokens.Select(x => ToViewDTO(x, [])).Where(x => x.Tokens.Count > 0).ToList(),
				SuggestedSearchQueries = section.SuggestedSearchQueries.Select(ToViewDTO).ToList(),
				RestSearchQueries = (await GetSearchQueries(_searchQueries, ct)).Where(x => !suggestedIds.Contains(x.Id)).Select(ToViewDTO).ToList()
			};
		}
	}
}

using Demands.Application.View.DTO.Queries.Sections;
using Demands.Services;
using Demands.Services.Search;

namespace Demands.Application.View.QueryHandlers.Sections
{
	/// <summary>
	/// The tokens a tab of a section suggests, of the definitions the section suggests (the default
	/// ones where it names none), among the documents of the tab narrowed by the tokens chosen.
	/// </summary>
	public class GetSectionTabSuggestedTokensQueryViewHandler : SectionQueryHandler<GetSectionTabSuggestedTokensQueryViewDTO>
	{
		private readonly DocumentSearchService _searchService;
		private readonly TokenDefinitionProvider _definitions;

		public GetSectionTabSuggestedTokensQueryViewHandler(IUserService userService, SectionCache sectionCache, DocumentSearchService searchService,
			TokenDefinitionProvider definitions) : base(userService, sectionCache)
		{
			_searchService = searchService;
			_definitions = definitions;
		}

		protected override async Task<object> ExecuteQuery(GetSectionTabSuggestedTokensQueryViewDTO query, CancellationToken ct)
		{
			var section = await GetSection(query.SectionId, ct);
			var tab = GetTab(section, query.TabId);
			var selected = FromViewDTO(query.Tokens, _definitions);
			var groups = await _searchService.GetSuggestedTokens(tab.Tokens.Concat(selected).ToList(), section.SuggestedTokenDefinitions, ct: ct);
			return groups.Select(x => ToViewDTO(x, selected)).Where(x => x.Tokens.Count > 0).ToList();
		}
	}
}

using Demands.Application.View.DTO.Queries.Sections;
using Demands.Services;
using Demands.Services.Search;

namespace Demands.Application.View.QueryHandlers.Sections
{
	/// <summary>
	/// The tokens of the view search that match a term among the documents of the user, in groups
	/// by definition, narrowed by the tokens already chosen and without them.
	/// </summary>
	public class SearchTokensQueryViewHandler : SectionQueryHandler<SearchTokensQueryViewDTO>
	{
		private readonly DocumentSearchService _searchService;
		private readonly TokenDefinitionProvider _definitions;

		public SearchTokensQueryViewHandler(IUserService userService, SectionCache sectionCache, DocumentSearchService searchService,
			TokenDefinitionProvider definitions) : base(userService, sectionCache)
		{
			_searchService = searchService;
			_definitions = definitions;
		}

		protected override async Task<object> ExecuteQuery(SearchTokensQueryViewDTO query, CancellationToken ct)
		{
			var selected = FromViewDTO(query.SelectedTokens, _definitions);
			var groups = await _searchService.SearchTokens(Holders, query.Term ?? string.Empty, _definitions.ViewSearchDefinitions(), selected, ct);
			return groups.Select(x => ToViewDTO(x, selected)).Where(x => x.Tokens.Count > 0).ToList();
		}
	}
}

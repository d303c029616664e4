/*
 * Checks the page bounds and resolves a tab requested with TabContent.Tasks. It then searches
 * documents with the tab's settings, the screen's tokens and the page window, and groups the items
 * by document with implemented set to true.
 */
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Core.Model.Search;
using Demands.Services;
using Demands.Services.Search;

namespace Demands.Application.View.QueryHandlers.Sections
{
	/// <summary>
	/// The implemented tasks of one page of the documents a tasks tab finds, a group per document.
	/// </summary>
	public class SearchImplementedTasksQueryViewHandler : TaskListQueryHandler<SearchImplementedTasksQueryViewDTO>
	{
		private readonly DocumentSearchService _searchService;
		private readonly TokenDefinitionProvider _definitions;

		public SearchImplementedTasksQueryViewHandler(IUserService userService, SectionCache sectionCache, IDocumentService documentService, DocumentMiscService documentMiscService,
			DocumentSearchService searchService, TokenDefinitionProvider definitions) : base(userService, sectionCache, documentService, documentMiscService)
		{
			_searchService = searchService;
			_definitions = definitions;
		}

		protected override async Task<object> ExecuteQuery(SearchImplementedTasksQueryViewDTO query, CancellationToken ct)
		{
			// CheckPage runs first, so a bad Skip or Count fails before the tab lookup or the
			// search.
			CheckPage(query.Skip, query.Count);
			var tab = await GetTab(query.TabId, TabContent.Tasks, ct);
			var items = await _searchService.GetWithTasks(ToSearchOptions(tab, FromViewDTO(query.Tokens, _definitions), query.Skip, query.Count), ct);
			// Passing implemented: true is the only difference from SearchTasksQueryViewHandler;
			// the search itself is the same.
			return await GetGroups(items, query.Group, implemented: true);
		}
	}
}

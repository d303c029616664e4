using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Search;
using Demands.Services;
using Demands.Services.Search;

namespace Demands.Application.View.QueryHandlers.Sections
{
	/// <summary>
	/// The group of the open tasks of one document as a tasks tab shows it now: none when the
	/// document is no longer in the tab (or is not the group named) or has no open task.
	/// </summary>
	public class GetTaskListItemGroupsQueryViewHandler : TaskListQueryHandler<GetTaskListItemGroupsQueryViewDTO>
	{
		private readonly ISearchEngine _searchEngine;
		private readonly TokenDefinitionProvider _definitions;

		public GetTaskListItemGroupsQueryViewHandler(IUserService userService, SectionCache sectionCache, IDocumentService documentService, DocumentMiscService documentMiscService,
			ISearchEngine searchEngine, TokenDefinitionProvider definitions) : base(userService, sectionCache, documentService, documentMiscService)
		{
			_searchEngine = searchEngine;
			_definitions = definitions;
		}

		protected override async Task<object> ExecuteQuery(GetTaskListItemGroupsQueryViewDTO query, CancellationToken ct)
		{
			var tab = await GetTab(query.TabId, TabContent.Tasks, ct);
			var item = await FindListItem(DocumentService, _searchEngine, query.DocumentId, tab, FromViewDTO(query.Tokens, _definitions), true);
			return item == null ? new List<ListItemGroupViewDTO>() : await GetGroups([item], query.Group, implemented: false);
		}
	}
}

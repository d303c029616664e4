using Demands.Application.View.DTO.Queries.Sections;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Search;
using Demands.Services;
using Demands.Services.Search;

namespace Demands.Application.View.QueryHandlers.Sections
{
	/// <summary>
	/// The row of one document as a documents tab shows it now, or null when it is no longer in
	/// the tab (or in the group named, the group being its state), so the screen drops it.
	/// </summary>
	public class GetDocumentListItemQueryViewHandler : SectionQueryHandler<GetDocumentListItemQueryViewDTO>
	{
		private readonly IDocumentService _documentService;
		private readonly ISearchEngine _searchEngine;
		private readonly TokenDefinitionProvider _definitions;

		public GetDocumentListItemQueryViewHandler(IUserService userService, SectionCache sectionCache, IDocumentService documentService,
			ISearchEngine searchEngine, TokenDefinitionProvider definitions) : base(userService, sectionCache)
		{
			_documentService = documentService;
			_searchEngine = searchEngine;
			_definitions = definitions;
		}

		protected override async Task<object> ExecuteQuery(GetDocumentListItemQueryViewDTO query, CancellationToken ct)
		{
			var tab = await GetTab(query.TabId, TabContent.Documents, ct);
			var item = await FindListItem(_documentService, _searchEngine, query.DocumentId, tab, FromViewDTO(query.Tokens, _definitions), false);
			if (item == null || (query.Group != null && item.State.GetDisplayName() != query.Group))
				return null!;
			return ToViewDTO(item);
		}
	}
}

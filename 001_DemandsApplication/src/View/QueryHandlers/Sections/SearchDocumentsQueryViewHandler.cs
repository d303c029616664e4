using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Search;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Search;

namespace Demands.Application.View.QueryHandlers.Sections
{
	/// <summary>
	/// One page of the documents of a tab, found by the tab's tokens and the screen's, in groups by
	/// document state (named as the state is shown). With a group named, the page is taken from
	/// the documents of that state alone.
	/// </summary>
	public class SearchDocumentsQueryViewHandler : SectionQueryHandler<SearchDocumentsQueryViewDTO>
	{
		private readonly DocumentSearchService _searchService;
		private readonly TokenDefinitionProvider _definitions;
		private readonly ITokenFactory _tokenFactory;

		public SearchDocumentsQueryViewHandler(IUserService userService, SectionCache sectionCache, DocumentSearchService searchService,
			TokenDefinitionProvider definitions, ITokenFactory tokenFactory) : base(userService, sectionCache)
		{
			_searchService = searchService;
			_definitions = definitions;
			_tokenFactory = tokenFactory;
		}

		protected override async Task<object> ExecuteQuery(SearchDocumentsQueryViewDTO query, CancellationToken ct)
		{
			CheckPage(query.Skip, query.Count);
			var tab = await GetTab(query.TabId, TabContent.Documents, ct);
			var tokens = FromViewDTO(query.Tokens, _definitions);
			if (query.Group != null)
			{
				tokens.Add(_tokenFactory.Create(_definitions.DocumentState, GetGroupState(query.Group)));
			}

			var items = await _searchService.Search(ToSearchOptions(tab, tokens, query.Skip, query.Count), ct);
			return items
				.GroupBy(x => x.State.GetDisplayName())
				.Select(x => new ListItemGroupViewDTO
				{
					Name = x.Key,
					SortOrder = x.First().SortOrder,
					Items = x.Select(ToViewDTO).ToList()
				})
				.ToList();
		}

		private static DocumentState GetGroupState(string group) =>
			Enum.GetValues<DocumentState>().Distinct().Where(x => x.GetDisplayName() == group).Cast<DocumentState?>().FirstOrDefault()
				?? throw new ValidationException($"Неизвестная группа \"{group}\"");
	}
}

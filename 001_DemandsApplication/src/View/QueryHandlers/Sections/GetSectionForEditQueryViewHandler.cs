/*
 * Assembles a section's edit screen from the base class's section lookup, the user's saved queries
 * and the definition provider. The suggested lists come from the section itself and the full lists
 * from their sources, so the client can mark which of all the candidates are already chosen.
 */
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Search;
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Core.Data.Interfaces;
using Demands.Services;
using Demands.Services.Search;

namespace Demands.Application.View.QueryHandlers.Sections
{
	/// <summary>
	/// A section to edit: the saved queries and token definitions it suggests beside all the
	/// user's saved queries and all the definitions a section may suggest.
	/// </summary>
	public class GetSectionForEditQueryViewHandler : SectionQueryHandler<GetSectionForEditQueryViewDTO>
	{
		private readonly ISearchQueryDataService _searchQueries;
		private readonly TokenDefinitionProvider _definitions;

		public GetSectionForEditQueryViewHandler(IUserService userService, SectionCache sectionCache, ISearchQueryDataService searchQueries,
			TokenDefinitionProvider definitions) : base(userService, sectionCache)
		{
			_searchQueries = searchQueries;
			_definitions = definitions;
		}

		protected override async Task<object> ExecuteQuery(GetSectionForEditQueryViewDTO query, CancellationToken ct)
		{
			var section = await GetSection(query.SectionId, ct);
			return new SectionEditViewDTO
			{
				Id = section.Id,
				Name = section.Name,
				SuggestedSearchQueries = section.SuggestedSearchQueries.Select(ToViewDTO).ToList(),
				AllSearchQueries = (await GetSearchQueries(_searchQueries, ct)).Select(ToViewDTO).ToList(),
				SuggestedTokenDefinitions = section.SuggestedTokenDefinitions.Select(x => x.ToViewDTO()).ToList(),
				AllTokenDefinitions = _definitions.AllSuggestDefinitions().Select(x => x.ToViewDTO()).ToList()
			};
		}
	}
}

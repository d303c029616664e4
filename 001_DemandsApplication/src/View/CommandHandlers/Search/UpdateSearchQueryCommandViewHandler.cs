/*
 * Loads an existing saved query through the base class and overwrites its name and token set in
 * place, then updates and saves it. The query's id never changes.
 */
using Demands.Application.View.CommandHandlers.Sections;
using Demands.Application.View.DTO.Command.SearchQuery;
using Demands.Application.View.QueryHandlers.Sections;
using Demands.Core.Data.API;
using Demands.Core.Data.Interfaces;
using Demands.Services;
using Demands.Services.Search;

namespace Demands.Application.View.CommandHandlers.Search
{
	/// <summary>
	/// Renames one of the user's saved queries and puts the screen's tokens in place of its own.
	/// </summary>
	public class UpdateSearchQueryCommandViewHandler : SectionCommandHandler<UpdateSearchQueryCommandViewDTO>
	{
		private readonly TokenDefinitionProvider _definitions;

		public UpdateSearchQueryCommandViewHandler(IUserService userService, SectionCache sectionCache, ISearchQueryDataService searchQueries,
			TokenDefinitionProvider definitions) : base(userService, sectionCache, searchQueries)
		{
			_definitions = definitions;
		}

		protected override async Task ExecuteCommand(UpdateSearchQueryCommandViewDTO command, CancellationToken ct)
		{
			// The lookup goes through the base class's GetSearchQuery, so the rules for which ids
			// resolve are those of SectionCommandHandler.
			var query = await GetSearchQuery(command.SearchQueryId, ct);
			query.Name = CheckName(command.Name);
			// Tokens are replaced wholesale, not merged: a token missing from the command is
			// dropped, and duplicates collapse in the HashSet.
			query.Tokens = SectionTokens.FromViewDTO(command.Tokens, _definitions).ToHashSet();
			SearchQueryStorage.Update(query);
			await ChangeStorage.SaveChanges();
		}
	}
}

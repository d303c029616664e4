using Demands.Application.View.CommandHandlers.Sections;
using Demands.Application.View.DTO.Command.SearchQuery;
using Demands.Core.Data.API;
using Demands.Core.Data.Interfaces;
using Demands.Services;
using Demands.Services.Search;

namespace Demands.Application.View.CommandHandlers.Search
{
	/// <summary>
	/// Deletes one of the user's saved queries; a section that suggested it no longer finds it.
	/// </summary>
	public class RemoveSearchQueryCommandViewHandler(IUserService userService, SectionCache sectionCache, ISearchQueryDataService searchQueries)
		: SectionCommandHandler<RemoveSearchQueryCommandViewDTO>(userService, sectionCache, searchQueries)
	{
		protected override async Task ExecuteCommand(RemoveSearchQueryCommandViewDTO command, CancellationToken ct)
		{
			SearchQueryStorage.Delete(await GetSearchQuery(command.SearchQueryId, ct));
			await ChangeStorage.SaveChanges();
		}
	}
}

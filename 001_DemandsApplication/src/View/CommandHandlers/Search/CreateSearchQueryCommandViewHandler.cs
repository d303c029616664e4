/*
 * Checks the client-chosen id, builds a SearchQuery owned by the current user's real employee, and
 * persists it through the section base class's storage and change storage.
 */
using Demands.Application.View.CommandHandlers.Sections;
using Demands.Application.View.DTO.Command.SearchQuery;
using Demands.Application.View.QueryHandlers.Sections;
using Demands.Common;
using Demands.Core.Data.API;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Search;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Search;

namespace Demands.Application.View.CommandHandlers.Search
{
	/// <summary>
	/// Saves a new search query of the user's own employee under the id the draft gave it, with the
	/// screen's tokens.
	/// </summary>
	public class CreateSearchQueryCommandViewHandler : SectionCommandHandler<CreateSearchQueryCommandViewDTO>
	{
		private readonly TokenDefinitionProvider _definitions;

		public CreateSearchQueryCommandViewHandler(IUserService userService, SectionCache sectionCache, ISearchQueryDataService searchQueries,
			TokenDefinitionProvider definitions) : base(userService, sectionCache, searchQueries)
		{
			_definitions = definitions;
		}

		protected override async Task ExecuteCommand(CreateSearchQueryCommandViewDTO command, CancellationToken ct)
		{
			// The id must be non-empty and absent from every query GetAll returns. The same draft
			// sent twice fails the second time, because the first save has already taken the id.
			if (command.SearchQueryId == Guid.Empty || (await SearchQueries.GetAll(ct)).Any(x => x.Id == command.SearchQueryId))
				throw new ValidationException("Неверный идентификатор поискового запроса");

			// The name passes through the base class's CheckName, CreateTime comes from
			// SystemTime.Now rather than from the client, and ToHashSet collapses repeated tokens.
			var query = new SearchQuery
			{
				Id = command.SearchQueryId,
				Name = CheckName(command.Name),
				CreateTime = SystemTime.Now,
				Employee = User.RealEmployee,
				Tokens = SectionTokens.FromViewDTO(command.Tokens, _definitions).ToHashSet()
			};
			SearchQueryStorage.Create(query);
			await ChangeStorage.SaveChanges();
		}
	}
}

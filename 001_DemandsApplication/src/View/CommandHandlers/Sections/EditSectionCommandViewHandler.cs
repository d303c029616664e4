using Demands.Application.View.DTO.Command.Sections;
using Demands.Core.Data.API;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Search;

namespace Demands.Application.View.CommandHandlers.Sections
{
	/// <summary>
	/// Sets the saved queries and token definitions one of the user's sections suggests: the queries
	/// among his own saved ones, the definitions among those a section may suggest. The section is
	/// stored as his profile's and his employee's, and the section cache is given the new suggestions
	/// at once. The full lists are what the screen offered to choose from; only the suggestions are
	/// the section's.
	/// </summary>
	public class EditSectionCommandViewHandler : SectionCommandHandler<EditSectionCommandViewDTO>
	{
		private readonly TokenDefinitionProvider _definitions;

		public EditSectionCommandViewHandler(IUserService userService, SectionCache sectionCache, ISearchQueryDataService searchQueries,
			TokenDefinitionProvider definitions) : base(userService, sectionCache, searchQueries)
		{
			_definitions = definitions;
		}

		protected override async Task ExecuteCommand(EditSectionCommandViewDTO command, CancellationToken ct)
		{
			var section = await GetSection(command.SectionId, ct);
			var queries = await GetSearchQueries(ct);
			var definitions = _definitions.AllSuggestDefinitions().ToDictionary(x => x.Name);

			section.SuggestedSearchQueries = (command.SuggestedSearchQueries ?? [])
				.Select(x => x.Id.HasValue && queries.TryGetValue(x.Id.Value, out var query) ? query : throw new ValidationException($"Поисковый запрос \"{x.Name}\" не найден"))
				.DistinctBy(x => x.Id)
				.ToList();
			section.SuggestedTokenDefinitions = (command.SuggestedTokenDefinitions ?? [])
				.Select(x => x.Name != null && definitions.TryGetValue(x.Name, out var definition) ? definition : throw new ValidationException($"Неизвестный тип токена \"{x.Name}\""))
				.Distinct()
				.ToList();
			section.Profile = User.AggregatedProfile.MainProfile;
			section.Employee = User.RealEmployee;

			var dataDTO = section.ToDataDTO();
			ChangeStorage.Update(dataDTO);
			await ChangeStorage.SaveChanges();

			await SectionCache.Update(User.AggregatedProfile, sections => sections.Where(x => x.Id == section.Id).ToList().ForEach(x =>
			{
				x.SuggestedSearchQueriesIds = dataDTO.SuggestedSearchQueriesIds;
				x.SuggestedTokenDefinitions = dataDTO.SuggestedTokenDefinitions;
			}));
		}
	}
}

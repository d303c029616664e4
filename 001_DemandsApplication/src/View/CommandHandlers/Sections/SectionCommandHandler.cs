using Demands.Application.Requests;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.QueryHandlers.Sections;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Search;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Search;

namespace Demands.Application.View.CommandHandlers.Sections
{
	/// <summary>
	/// A command over the user's own search sections and saved queries: it runs as the profile it
	/// names, finds sections among those the section cache keeps for his aggregated profile and
	/// saved queries among those of his own employee. Commands report only through exceptions.
	/// </summary>
	public abstract class SectionCommandHandler<TCommand> : CommandHandler<TCommand> where TCommand : CommandViewDTO, new()
	{
		protected readonly IUserService UserService;
		protected readonly SectionCache SectionCache;
		protected readonly ISearchQueryDataService SearchQueries;

		protected SectionCommandHandler(IUserService userService, SectionCache sectionCache, ISearchQueryDataService searchQueries)
		{
			UserService = userService;
			SectionCache = sectionCache;
			SearchQueries = searchQueries;
		}

		protected User User => UserService.User;

		public sealed override async Task<object> ExecuteAsync(TCommand command, CancellationToken ct)
		{
			User.SetOperationProfile(command.ProfileId);
			await ExecuteCommand(command, ct);
			return null!;
		}

		protected abstract Task ExecuteCommand(TCommand command, CancellationToken ct);

		protected async Task<Section> GetSection(Guid sectionId, CancellationToken ct) =>
			(await SectionCache.Get(User.AggregatedProfile, ct)).SingleOrDefault(x => x.Id == sectionId)
				?? throw new ValidationException("Раздел не найден");

		/// <summary>
		/// The user's saved queries by id; another's query is not found, as an unknown one.
		/// </summary>
		protected async Task<Dictionary<Guid, SearchQuery>> GetSearchQueries(CancellationToken ct) =>
			(await SearchQueries.GetAll(ct))
				.Where(x => x.EmployeeId == User.RealEmployeeId)
				.ToDictionary(x => x.Id, x => x.FromDataDTO());

		protected async Task<SearchQuery> GetSearchQuery(Guid searchQueryId, CancellationToken ct) =>
			(await GetSearchQueries(ct)).GetValueOrDefault(searchQueryId) ?? throw new ValidationException("Поисковый запрос не найден");

		protected static string CheckName(string? name) =>
			string.IsNullOrWhiteSpace(name) ? throw new ValidationException("Не указано название поискового запроса") : name.Trim();
	}
}

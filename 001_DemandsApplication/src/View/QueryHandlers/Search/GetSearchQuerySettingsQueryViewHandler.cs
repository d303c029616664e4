using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.SearchQuery;
using Demands.Application.View.DTO.Queries.Search;
using Demands.Application.View.DTO.Search;
using Demands.Request;

namespace Demands.Application.View.QueryHandlers.Search
{
	/// <summary>
	/// The requests the screen sends about saved search queries, as drafts for the profile: each
	/// is given only when a handler serves it, else left null.
	/// </summary>
	public class GetSearchQuerySettingsQueryViewHandler : QueryHandler<GetSearchQuerySettingsQueryViewDTO>
	{
		private readonly IRequestResolver _requestResolver;

		public GetSearchQuerySettingsQueryViewHandler(IRequestResolver requestResolver)
		{
			_requestResolver = requestResolver;
		}

		protected override object Execute(GetSearchQuerySettingsQueryViewDTO request) => new SearchQuerySettingsViewDTO
		{
			GetSearchQueryQuery = Draft(new GetSearchQueryQueryViewDTO(), request),
			CreateSearchQueryCommand = Draft(new CreateSearchQueryCommandViewDTO { SearchQueryId = Guid.NewGuid(), Tokens = [] }, request),
			UpdateSearchQueryCommand = Draft(new UpdateSearchQueryCommandViewDTO { Tokens = [] }, request),
			RemoveSearchQueryCommand = Draft(new RemoveSearchQueryCommandViewDTO(), request)
		};

		private T? Draft<T>(T draft, GetSearchQuerySettingsQueryViewDTO request) where T : class, IRequestDTO
		{
			if (_requestResolver.GetHandlerType(draft.RequestName) == null)
				return null;
			draft.ProfileId = request.ProfileId;
			return draft;
		}
	}
}

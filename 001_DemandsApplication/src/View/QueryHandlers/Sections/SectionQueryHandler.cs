using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Search;
using Demands.Common;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Search;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Search;

namespace Demands.Application.View.QueryHandlers.Sections
{
	/// <summary>
	/// A query over the search sections of the user, as the section cache keeps them for his
	/// aggregated profile: it runs as the profile it names, finds sections and tabs among his own
	/// and reads the tokens and list items of the screen.
	/// </summary>
	public abstract class SectionQueryHandler<TQuery> : QueryHandler<TQuery> where TQuery : QueryViewDTO, new()
	{
		protected readonly IUserService UserService;
		protected readonly SectionCache SectionCache;

		protected SectionQueryHandler(IUserService userService, SectionCache sectionCache)
		{
			UserService = userService;
			SectionCache = sectionCache;
		}

		protected User User => UserService.User;

		/// <summary>
		/// Everyone the user acts for: the documents of any of them are his to find.
		/// </summary>
		protected List<Guid> Holders => UserService.GetHolders();

		public sealed override Task<object> ExecuteAsync(TQuery query, CancellationToken ct)
		{
			User.SetOperationProfile(query.ProfileId);
			return ExecuteQuery(query, ct);
		}

		protected abstract Task<object> ExecuteQuery(TQuery query, CancellationToken ct);

		protected Task<List<Section>> GetSections(CancellationToken ct) => SectionCache.Get(User.AggregatedProfile, ct);

		protected async Task<Section> GetSection(Guid sectionId, CancellationToken ct) =>
			(await GetSections(ct)).SingleOrDefault(x => x.Id == sectionId) ?? throw new ValidationException("Раздел не найден");

		protected static Tab GetTab(Section section, Guid tabId) =>
			section.Tabs.SingleOrDefault(x => x.Id == tabId) ?? throw new ValidationException("Вкладка не найдена");

		/// <summary>
		/// The tab of that id in any of the user's sections, holding the content asked for.
		/// </summary>
		protected async Task<Tab> GetTab(Guid tabId, TabContent content, CancellationToken ct)
		{
			var tab = (await GetSections(ct)).SelectMany(x => x.Tabs).FirstOrDefault(x => x.Id == tabId)
				?? throw new ValidationException("Вкладка не найдена");
			if (tab.Content != content)
				throw new ValidationException($"Вкладка \"{tab.Name}\" не показывает {(content == TabContent.Tasks ? "задачи" : "документы")}");
			return tab;
		}

		/// <summary>
		/// Skip items are passed over, then up to Count are taken: a page needs Skip of zero or more
		/// and Count above zero.
		/// </summary>
		protected static void CheckPage(int skip, int count)
		{
			if (skip < 0 || count <= 0)
				throw new ValidationException("Неверные параметры страницы");
		}

		/// <summary>
		/// The tab's own tokens and the screen's, sorted as the tab sorts, one page of them.
		/// </summary>
		protected SearchOptions ToSearchOptions(Tab tab, IEnumerable<Token> tokens, int skip, int count) =>
			new(Holders, tab.Tokens.Concat(tokens).ToList(), tab.SortTokenDefinition, tab.SortDirection, tab.SortField, skip, count);

		/// <summary>
		/// The list item of one document as the tab shows it, or null when the document is not
		/// (or no longer) in the tab for the user: not among his, or not matching the tab's and the
		/// screen's tokens.
		/// </summary>
		protected async Task<DocumentListItem?> FindListItem(IDocumentService documents, ISearchEngine searchEngine, Guid documentId, Tab tab,
			IEnumerable<Token> tokens, bool withTasks)
		{
			var details = await documents.GetDetails(documentId) ?? throw new DocumentNotFoundException();
			var holders = Holders;
			if (!searchEngine.Check(details, tab.Tokens.Concat(tokens).ToList(), holders))
				return null;
			return withTasks
				? searchEngine.ConvertToDocumentWithTasksListItem(details, tab.SortTokenDefinition, holders)
				: searchEngine.ConvertDocumentToListItem(details, tab.SortTokenDefinition, holders);
		}

		protected static List<Token> FromViewDTO(IEnumerable<TokenViewDTO>? tokens, TokenDefinitionProvider definitions) =>
			SectionTokens.FromViewDTO(tokens, definitions);

		protected static TokenGroupViewDTO ToViewDTO(TokenGroup group, ICollection<Token> excluded) => new()
		{
			Definition = group.Definition.ToViewDTO(),
			Tokens = group.Tokens.Where(x => !excluded.Contains(x)).Select(x => x.ToViewDTO()).ToList()
		};

		protected static SearchQueryViewDTO ToViewDTO(SearchQuery query) => new()
		{
			Id = query.Id,
			Name = query.Name,
			Tokens = query.Tokens.Select(x => x.ToViewDTO()).ToList()
		};

		/// <summary>
		/// The saved queries of the user's own employee, oldest first.
		/// </summary>
		protected async Task<List<SearchQuery>> GetSearchQueries(ISearchQueryDataService searchQueries, CancellationToken ct) =>
			(await searchQueries.GetAll(ct))
				.Where(x => x.EmployeeId == User.RealEmployeeId)
				.OrderBy(x => x.CreateTime)
				.Select(x => x.FromDataDTO())
				.ToList();

		/// <summary>
		/// A document row: its state (the local one where it has one) as the icon, its type hint and
		/// subtitle under the title, and the statuses its list item carries.
		/// </summary>
		protected static DocumentListItemViewDTO ToViewDTO(DocumentListItem item) => new()
		{
			Id = item.Id,
			SortOrder = item.SortOrder,
			Icon = IconStatusViewDTO.DocumentStates(item.LocalState ?? item.State),
			DocumentNumber = item.Number,
			Title = item.Title,
			Subtitles = new[] { item.DocumentTypeHint, item.Subtitle }.Where(x => !string.IsNullOrEmpty(x)).ToArray()!,
			Statuses = GetStatuses(item).ToArray(),
			Date = item.CreateDate
		};

		private static IEnumerable<AdaptiveStatusViewDTO> GetStatuses(DocumentListItem item)
		{
			if (item.SecurityClassification == SecurityClassification.Internal)
				yield return AdaptiveStatusViewDTO.SecurityClassificationInternal;
			if (item.SecurityClassification == SecurityClassification.Confidential)
				yield return AdaptiveStatusViewDTO.SecurityClassificationConfidential;
			if (item.Deadline < SystemTime.Now && item.State != DocumentState.Implemented)
				yield return AdaptiveStatusViewDTO.Expired;
			if (item.AttachmentsCount > 0)
				yield return AdaptiveStatusViewDTO.Attachments(item.AttachmentsCount);
			if (item.UnreadDiscussionMessagesCount > 0)
				yield return AdaptiveStatusViewDTO.UnreadDiscussionMessages(item.UnreadDiscussionMessagesCount);
			else if (item.DiscussionMessagesCount > 0)
				yield return AdaptiveStatusViewDTO.DiscussionMessages(item.DiscussionMessagesCount);
		}
	}
}

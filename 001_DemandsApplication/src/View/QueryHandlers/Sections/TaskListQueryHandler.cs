using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Queries;
using Demands.Common;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.Search;

namespace Demands.Application.View.QueryHandlers.Sections
{
	/// <summary>
	/// A query over the task tabs: the tasks are the implementation slots and delegations of the
	/// documents the tab finds that are under the control of the user's holders, as
	/// DocumentMiscService gives them, grouped by document (the group is named by the document's
	/// number, else its title). Open tasks are those in progress, not revoked and not yet implemented
	/// (or refused) and verified; implemented ones are those completed.
	/// </summary>
	public abstract class TaskListQueryHandler<TQuery> : SectionQueryHandler<TQuery> where TQuery : QueryViewDTO, new()
	{
		protected readonly IDocumentService DocumentService;
		protected readonly DocumentMiscService DocumentMiscService;

		protected TaskListQueryHandler(IUserService userService, SectionCache sectionCache, IDocumentService documentService, DocumentMiscService documentMiscService)
			: base(userService, sectionCache)
		{
			DocumentService = documentService;
			DocumentMiscService = documentMiscService;
		}

		protected static bool IsOpen(TaskListItem task) => task.ImplementationState != ImplementationState.Revoked && !task.IsVerified();

		protected static bool IsImplemented(TaskListItem task) => task.IsVerified();

		protected static string GroupName(DocumentListItem item) => item.Number ?? item.Title ?? item.Id.ToString();

		protected async Task<List<TaskListItem>> GetTasks(DocumentListItem item, bool implemented)
		{
			var document = await DocumentService.GetDocument(item.Id);
			var holders = Holders;
			var slots = implemented
				? DocumentMiscService.GetCompletedImplementationSlotsUnderControl(document)
				: DocumentMiscService.GetInProgressImplementationSlotsUnderControl(document);
			var delegations = implemented
				? DocumentMiscService.GetCompletedImplementationDelegationsUnderControl(document)
				: DocumentMiscService.GetInProgressImplementationDelegationsUnderControl(document);
			return slots.Where(x => x.holders.Intersect(holders).Any()).Select(x => x.slot.ToTaskListItem(item))
				.Concat(delegations.Where(x => x.holders.Intersect(holders).Any())
					.Select(x => x.delegation.ToTaskListItem(DocumentMiscService.GetUnderControlDeadline(x.delegation), item)))
				.Where(implemented ? IsImplemented : IsOpen)
				.ToList();
		}

		/// <summary>
		/// One group per document that has tasks of the kind asked for; with a group named, that
		/// group only.
		/// </summary>
		protected async Task<List<ListItemGroupViewDTO>> GetGroups(IEnumerable<DocumentListItem> items, string? group, bool implemented)
		{
			var groups = new List<ListItemGroupViewDTO>();
			foreach (var item in items.Where(x => group == null || GroupName(x) == group))
			{
				var tasks = await GetTasks(item, implemented);
				if (tasks.Count > 0)
				{
					groups.Add(new ListItemGroupViewDTO { Name = GroupName(item), SortOrder = item.SortOrder, Items = tasks.Select(ToViewDTO).ToList() });
				}
			}

			return groups;
		}

		/// <summary>
		/// A task row: its state as the icon, the document's title under its own, and its deadlines
		/// expired while it is still open.
		/// </summary>
		protected static TaskListItemViewDTO ToViewDTO(TaskListItem task)
		{
			var open = IsOpen(task);
			return new TaskListItemViewDTO
			{
				Id = task.Id,
				Icon = IconViewDTO.ImplementationStates(task.ImplementationState),
				Title = task.Title ?? string.Empty,
				HasTitle = !string.IsNullOrEmpty(task.Title),
				Subtitle = task.DocumentListItem?.Title,
				DocumentId = task.DocumentListItem?.Id ?? task.RootId,
				DocumentNumber = task.DocumentListItem?.Number,
				IsDeadlineExpired = open && task.Deadline < SystemTime.Now,
				IsPredeadlineExpired = open && task.Predeadline < SystemTime.Now,
				Responsible = task.Responsible?.ToViewDTO(),
				RootId = task.RootId,
				TaskImplementedTime = task.TaskImplementedTime
			};
		}
	}
}

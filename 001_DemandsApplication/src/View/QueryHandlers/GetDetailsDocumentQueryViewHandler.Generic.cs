/*
 * Builds the details view of one document for the current user. Request drafts for the document
 * are split into queries and commands, the commands are filtered and some are marked collapsed,
 * and then discussion counts, tags, signature lists and per-task implementation data are gathered
 * into one DocumentDetailsViewDTO. The three-argument Execute does the work. The async overload
 * returns that result through AsTask, and the two sealed overrides only forward to the base
 * handler. Per-task data comes from GetTasks, which also works out a personal deadline and a state
 * rolled up from slots and delegations.
 */
using System.Linq.Expressions;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Signatures;
using Demands.Common;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Request;
using Demands.Services;
using DocumentState = Demands.Core.Model.DocumentState;
using IDocumentService = Demands.Services.IDocumentService;
using IDocumentTextFormatter = Demands.Services.IDocumentTextFormatter;

namespace Demands.Application.View.QueryHandlers
{
	/// <summary>
	/// Subclasses choose TDocument. Because the two-argument overrides are sealed, the virtual
	/// three-argument Execute is the only step they can replace.
	/// </summary>
	public abstract class GetDetailsDocumentQueryViewHandler<TDocument> : DocumentQueryViewHandler<GetDetailsDocumentQueryViewDTO, TDocument>
        where TDocument : Demands.Core.Model.Documents.Document
	{
		/// <summary>
		/// Each read of these static properties resolves the service again through
		/// Service&lt;T&gt;. None of them is cached in a field.
		/// </summary>
		private static IDocumentTextFormatter TextFormatter => Service<IDocumentTextFormatter>.GetInstance();

		private ISignatureSlotListViewService _signatureSlotListService;
		private IDiscussionService _discussionService;
		private ScratchViewService _scratchService;
		private DocumentRequestViewService _documentRequestService;

		protected GetDetailsDocumentQueryViewHandler(IDocumentService documentService, IUserService userService,
			ISignatureSlotListViewService signatureSlotListService, IDiscussionService discussionService,
			ScratchViewService scratchService, DocumentRequestViewService documentRequestService) : base(documentService, userService)
		{
			_signatureSlotListService = signatureSlotListService;
			_discussionService = discussionService;
			_scratchService = scratchService;
			_documentRequestService = documentRequestService;
		}

		private static IEnumerable<IBadgesViewProvider> BadgesViewProviders => Service<IBadgesViewProvider>.GetAllInstances();

		private static ImplementationViewService ImplementationViewService => Service<ImplementationViewService>.GetInstance();

		private static ITagViewService TagViewService => Service<ITagViewService>.GetInstance();
		
		protected sealed override Task<object> ExecuteAsync(GetDetailsDocumentQueryViewDTO query, TDocument document, CancellationToken ct)
		{
			return base.ExecuteAsync(query, document, ct);
		}

		protected sealed override object Execute(GetDetailsDocumentQueryViewDTO query, TDocument document)
		{
			return base.Execute(query, document);
		}

		/// <summary>
		/// No awaiting happens here, so the whole view is built synchronously before the task is
		/// returned.
		/// </summary>
		protected override Task<object> ExecuteAsync(GetDetailsDocumentQueryViewDTO query, TDocument document, DocumentDetails details, CancellationToken ct)
		{
			return Execute(query, document, details).AsTask<object>();
		}

		protected virtual DocumentDetailsViewDTO Execute(GetDetailsDocumentQueryViewDTO query, TDocument document, DocumentDetails details)
		{
			var drafts = _documentRequestService.GetDrafts(document);
			// The details query is excluded from its own result, so the view never lists itself
			// among the available queries.
			var queries = drafts
				.OfType<DocumentQueryViewDTO>()
				.Where(x => x is not GetDetailsDocumentQueryViewDTO)
				.ToList();
			var commands = drafts.OfType<DocumentCommandViewDTO>().ToList();
			// The limit is strict. For example, 1000 appointments plus 201 org units gives 1201,
			// so the send-to-acquaintance command is removed. A total of exactly 1200 keeps it.
			if (GetAcquaintanceCount(document) > 1200)
			{
				commands = commands
					.Where(x => !(x is SendToAcquaintanceDocumentCommandViewDTO))
					.ToList();
			}
			
			// While the current profile is correcting the document, the save, register and
			// send/resend-to-approvement commands are removed, and the other commands stay.
			if (document.IsCorrectedBy(User.Profile))
			{
				commands = commands
					.Where(x => !(x is SaveDocumentCommandViewDTO))
					.Where(x => !(x is RegisterDocumentCommandViewDTO))
					.Where(x => !(x is SendToApprovementDocumentCommandViewDTO))
					.Where(x => !(x is ResendToApprovementDocumentCommandViewDTO))
					.ToList();
			}

			// This runs after filtering, so only commands that survived the filters can be marked
			// as collapsed.
			TuneCommands(commands, document);

			var unreadDiscussionMessagesCount = _discussionService.CountOfUnread(details);
			var discussionMessagesCount = _discussionService.Count(details);
			var discussionMessagesAttachmentsCount = _discussionService.CountOfAttachments(details);

			// The list types are fetched once and stored on the DTO, and SetDefaultSlots later
			// reads them back from it. CanPrototype and Diff are derived from the filtered
			// queries: Diff is null when no diff query is present.
			var signatureSlotListTypes = _signatureSlotListService.GetListTypes(document, User.Profile);
			var dto = new DocumentDetailsViewDTO
			{
				Document = document.ToViewDTO(),
				Commands = commands,
				Queries = queries,
				NoteSticker = document.ToNoteStickerViewDTO(),
				SignatureSlotListTypes = signatureSlotListTypes,
				CanPrototype = queries.OfType<GetPrototypeBlankQueryViewDTO>().Any(),
				UnreadDiscussionMessagesCount = unreadDiscussionMessagesCount,
				DiscussionMessagesCount = discussionMessagesCount,
                DiscussionMessagesAttachmentsCount = discussionMessagesAttachmentsCount,
				CanSendDiscussionMessage = document.CanSendDiscussionMessage(User.Profile),
				Tags = TagViewService.GetTags(details, User.Profile),
				ProfileId = User.Profile.Id,
				Diff = queries.OfType<DocumentDiffQueryViewDTO>().FirstOrDefault()?.Diff,
                EditorProfile = document.GetEditorProfiles().FirstOrDefault()?.ToViewDTO(),
                ShowScratchViewer = _scratchService.ShowScratchViewer(document),
                OpenScratchViewer = _scratchService.OpenScratchViewer(document),
                ImplementationTasks = GetTasks(document, User.Profile)
			};

			SetDefaultSlots(dto, document);

			return dto;
		}

		/// <summary>
		/// Approvement and Acquaintance are exclusive branches. If both types are present, only the
		/// approvement lists are loaded. Preapprovement is fetched together with Approvement, and
		/// PersonalAcquaintance together with Acquaintance, whether or not those types appear in
		/// the list.
		/// </summary>
		private void SetDefaultSlots(DocumentDetailsViewDTO dto, Document document)
		{
			// если есть согласование проекта
			if (dto.SignatureSlotListTypes.Contains(SignatureSlotListType.Approvement))
			{
				dto.Approvement = _signatureSlotListService.GetList(document, User.Profile, SignatureSlotListType.Approvement);
				dto.Preapprovement = _signatureSlotListService.GetList(document, User.Profile, SignatureSlotListType.Preapprovement);
			}
			else if (dto.SignatureSlotListTypes.Contains(SignatureSlotListType.Acquaintance))
			{
				dto.Acquaintance = _signatureSlotListService.GetList(document, User.Profile, SignatureSlotListType.Acquaintance);
				dto.PersonalAcquaintance = _signatureSlotListService.GetList(document, User.Profile, SignatureSlotListType.PersonalAcquaintance);
			}

			if (dto.SignatureSlotListTypes.Contains(SignatureSlotListType.Implementation))
			{
				dto.Implementation = _signatureSlotListService.GetList(document, User.Profile, SignatureSlotListType.Implementation);
			}
			
			if (dto.SignatureSlotListTypes.Contains(SignatureSlotListType.Empowerment))
			{
				dto.Empowerment = _signatureSlotListService.GetList(document, User.Profile, SignatureSlotListType.Empowerment);
			}
		}

		private void TuneCommands(List<DocumentCommandViewDTO> commands, Document document)
		{
			// A command is collapsed only when it implements IDisplayCollapsedAfterDelegation, has
			// both Slot and Profile set, and its slot has a pending or started delegation granted
			// for the current user's appointment. The cast back is valid because every item comes
			// from the commands list.
			commands
				.OfType<IDisplayCollapsedAfterDelegation>()
				.Where(x => x.Slot != null && x.Profile != null)
				.Where(x => HasPendingOrStartedDelegation(x.Slot.Id, document, User.Profile.Appointment))
				.ForEach(x =>
				{
					((DocumentCommandViewDTO)x).DisplayBehavior = CommandDisplayBehavior.Collapsed;
				});
		}

		private bool HasPendingOrStartedDelegation(Guid slotId, Document document, Appointment appointment)
		{
			// Single throws if the slot id matches no implementation slot of the document or
			// matches more than one.
			var slot = document.Implementation.Single(x => x.Id == slotId);
			if (slot.Delegations.IsEmpty())
			{
				return false;
			}

			return slot.GetGrantedDelegations(appointment).Any(x => x.IsPendingOrStarted());
		}

		/// <summary>
		/// Produces one DTO per implementation task, in the document's order.
		/// </summary>
		private List<ImplementationTaskViewDTO> GetTasks(Document document, Profile profile)
		{
			var tasks = new List<ImplementationTaskViewDTO>();
			foreach (var task in document.ImplementationTasks)
			{
				var dto = task.ToViewDTO();
				// A task may have no text. Links to referenced documents are formatted
				// with the current document's id.
				dto.Text = TextFormatter.FormatLinkedDocuments(dto.Text!, document.GetReferences(), document.Id);
				dto.ImplementationState = GetTaskImplementationState(task, document).ToString();
				// Badges from all registered providers are merged and then sorted by ColorVariant.
				dto.Badges = BadgesViewProviders
					.SelectMany(x => x.GetBadges(document, task, profile))
					.OrderBy(x => x.ColorVariant)
					.ToList();
				dto.Controllers = document.ImplementationControl
					.Where(x => x.ImplementationTask == task)
					.Select(x => x.Owner.ToViewDTO())
					.ToList();

				// The compact view receives implementors split into appointments and org units.
				// The detailed view receives a separate list.
				var (appointmentImplementors, orgUnitImplementors) = ImplementationViewService.GetCompactViewImplementors(document, task, profile);
				dto.CompactViewImplementorsAppointments = appointmentImplementors;
				dto.CompactViewImplementorsOrgUnits = orgUnitImplementors;

				dto.DetailedViewImplementors = ImplementationViewService.GetDetailedViewImplementors(document, task, profile);
				// EffectiveDeadline is the deadline personal to the current user, while Deadline
				// keeps the task's own value.
				dto.EffectiveDeadline = GetPersonalDeadline(task, document);
				dto.Deadline = task.Deadline;
				tasks.Add(dto);
			}
			return tasks;
		}

		/// <summary>
		/// Checks in priority order: an approved postponement on a slot the user owns, then the
		/// earliest deadline among the user's delegations with an approved postponement, then a
		/// deadline shared by every slot of the task, and finally the task's own deadline.
		/// </summary>
		private DateTime? GetPersonalDeadline(ImplementationTask task, Document document)
		{
			var owner = User.Profile.Appointment;

			// This includes slots for the task and slots holding a delegation of this task to the
			// user, regardless of owner. The owner is checked in the next steps, and the query is
			// enumerated again each time it is used.
			var ownedSlots = document.Implementation.Where(slot =>
				slot.Task == task ||
				slot.Delegations.Any(d => d.Task == task && d.Signer == owner));

			// SingleOrDefault throws if two owned slots both carry an approved postponement.
			var slot = ownedSlots.SingleOrDefault(slot =>
				slot.Owner == owner &&
				slot.DeadlinePostponement?.State == DeadlinePostponementState.Approved);
			if (slot != null)
			{
				return slot.DeadlinePostponement.NewDeadline;
			}

			var delegationWithPostponedDeadlines = ownedSlots
				.SelectMany(slot => slot.Delegations)
				.Where(delegation =>
					delegation.Signer == owner &&
					delegation.DeadlinePostponement?.State == DeadlinePostponementState.Approved)
				.Select(delegation => delegation.Deadline)
				.ToList();

			if (delegationWithPostponedDeadlines.Any())
			{
				return delegationWithPostponedDeadlines.Min();
			}

			var slotsWithSameTask = document.Implementation
				.Where(x => x.Task == task)
				.ToList();
			// Slots count as agreeing when all have no deadline or all share the same value. For
			// example, deadlines 5 and 5 return 5, while 5 and 7 fall through to task.Deadline. If
			// every slot has no deadline, null is returned, even when the task has one.
			if (slotsWithSameTask.Any())
			{
				var first = slotsWithSameTask[0].Deadline;
				if (slotsWithSameTask.All(slot => slot.Deadline.HasValue == first.HasValue && (!slot.Deadline.HasValue || slot.Deadline.Value == first.Value)))
				{
					return first;
				}
			}

			return task.Deadline;
		}

		/// <summary>
		/// States are gathered from the task's slots and from the task's delegations on any slot,
		/// and Union removes duplicates. For example, {Accepted, Canceled} gives Accepted, and
		/// {WaitedForResponse, Rejected} gives WaitedForResponse. An empty list satisfies the first
		/// All, so it yields Canceled.
		/// </summary>
		private ImplementationState GetTaskImplementationState(ImplementationTask task, Document document)
		{
			var states = document.Implementation
				.Where(x => x.Task == task)
				.Select(x => x.ImplementationState)
				.Union(document.Implementation
					.SelectMany(x => x.Delegations)
					.Where(x => x.Task == task)
					.Select(x => x.GetCalculatedImplementationState()))
				.ToList();

			if (states.All(x => x == ImplementationState.Canceled))
			{
				return ImplementationState.Canceled;
			}

			if (states.All(x => x.In(ImplementationState.Accepted, ImplementationState.Canceled)))
			{
				return ImplementationState.Accepted;
			}

			if (states.Any(x => x == ImplementationState.WaitedForResponse))
			{
				return ImplementationState.WaitedForResponse;
			}

			if (states.Any(x => x == ImplementationState.Rejected))
			{
				return ImplementationState.Rejected;
			}

			return ImplementationState.NotSet;
		}

		/// <summary>
		/// The acquaintance total counts appointments and org units together, and this sum is the
		/// value compared against 1200 in Execute.
		/// </summary>
		private static int GetAcquaintanceCount(Document document)
		{
			return document.AcquaintanceDistribution.Appointments.Count + document.AcquaintanceDistribution.OrgUnits.Count;
		}
	}
}

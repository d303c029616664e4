/*
 * Base for factories that turn per-type settings into a DocumentType: subclasses supply the
 * identity members and the hint, and may override any of the virtual defaults. Create copies those
 * settings onto a new DocumentType. It then builds the type's command-to-action map from Actions
 * and its trigger map from Triggers. Last, it wires delegates that call back into this factory for
 * drafts, create and view checks and per-document action lists. Those delegates capture both the
 * factory and the built type, and the send, resend, create and edit lookups all depend on the
 * action map being built first.
 */
namespace Demands.Services.Types.Factories
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Actions;
	using Actions.Documents;
	using Core;
	using Core.Model;
	using Core.Model.Commands;
	using Core.Model.Commands.Documents;
	using Core.Model.Documents;
	using Core.Model.DocumentTypes;
	using Core.Model.Organization.OrgGroups;
	using Core.Model.Profiles;
	using Demands.Common;
	using Extensions;
	using Profiles;
	using Templates;
	using Triggers;
	using Triggers.Documents;
	using Triggers.Documents.Access;
	using Triggers.Documents.Push;

	/// <summary>
	/// TDocument needs a parameterless constructor because CreateEmptyDocument and CreateDraft
	/// instantiate it with new TDocument().
	/// </summary>
	public abstract class DocumentTypeFactory<TDocument> : IDocumentTypeFactory where TDocument : Document, new()
	{
		/// <summary>
		/// Shared builder that Actions refills on every read; the property returns this same
		/// instance, not a copy.
		/// </summary>
		private readonly DocumentTypeActionListBuilder _actionListBuilder;
		/// <summary>
		/// Builder that Triggers registers into; Create reads it once through Triggers and then
		/// calls GetResult.
		/// </summary>
		private readonly DocumentTypeTriggerListBuilder _triggerListBuilder;

		/// <summary>
		/// No null check is made here, so a null builder only fails later, when Actions or Triggers
		/// is read.
		/// </summary>
		protected DocumentTypeFactory(DocumentTypeActionListBuilder actionListBuilder, DocumentTypeTriggerListBuilder triggerListBuilder)
		{
			_actionListBuilder = actionListBuilder;
			_triggerListBuilder = triggerListBuilder;
		}

		public abstract Guid TypeId { get; }
		
		public abstract string Name { get; }
		
		public abstract string ShortName { get; }

		/// <summary>
		/// Create wraps this in a delegate that casts the incoming Document to TDocument, so a
		/// document of another model type causes an InvalidCastException before this method runs.
		/// </summary>
		public abstract string GetDocumentTypeHint(TDocument document);

		public virtual string Category => null;

		public virtual CoordinationBehaviour CoordinationBehaviour => CoordinationBehaviour.CoordinationWithAttachments;

		/// <summary>
		/// Also drives the two receiver-approvement switches below: a subclass returning false here
		/// disables receiver delegation and escalation unless it overrides those as well.
		/// </summary>
		public virtual bool AllowImplementation => true;

		public virtual bool DisableReceiverApprovementDelegation => !AllowImplementation;

		public virtual bool DisableReceiverApprovementEscalation => !AllowImplementation;
		
		public virtual bool AllowPendingImplementation => false;

		public virtual bool AllowPendingImplementationDelegation => true;

		public virtual bool AllowMultipleRefusingToImplement => true;

		public virtual bool DisableMultipleImplementationDelegation => false;

		public virtual bool DisableImplementationDelegationToOrgUnits => false;

		public virtual bool DisableImplementationDelegationToOrgGroups => false;

		public virtual bool InnerChiefApproverIsRequired => true;

		public virtual bool CanGetVerifiedDocument => true;

		public virtual bool CanGetVerifiedAttachment => true;

		public virtual bool AddFooterDocumentAttachments => true;

		public virtual AutoImplementBehavior AutoImplementBehavior => AutoImplementBehavior.Disabled;

		public virtual ApprovementScope ApprovementScope => ApprovementScope.All;

		public virtual bool IncreaseAttentionToNotifications => false;

		/// <summary>
		/// Null means any client application may create the type; CanCreateDocument checks a
		/// non-null list against the transaction's client application, so an empty list blocks
		/// every application.
		/// </summary>
		public virtual IEnumerable<WellKnownApplication> CreateOnlyByApplications => null;

		/// <summary>
		/// Null lets every document creator create the type; otherwise creation needs a holder
		/// match, either directly or through an org group listed here (see CanCreateDocument).
		/// </summary>
		public virtual IEnumerable<Guid> CreateScope => null;

		/// <summary>
		/// Create turns null into an empty list, and with an empty list CanViewDocuments grants
		/// view only to profiles whose holders include the type's Id.
		/// </summary>
		public virtual IEnumerable<Guid> ViewScope => null;

		/// <summary>
		/// Defaults to the string "DocumentTemplate", the name of the template class.
		/// </summary>
		public virtual string PrintingTemplate => nameof(DocumentTemplate);

		/// <summary>
		/// The parts the type's documents are printed with (see DocumentPartResolver): the print
		/// template, whose view is named by PrintingTemplate, and the approval list.
		/// </summary>
		public virtual IEnumerable<Type> PartTypes => [typeof(DocumentTemplate), typeof(ApprovementListTemplate)];

		public virtual TimeSpan PredeadlineOffset => TimeSpan.FromDays(3);

		public virtual DiscussionNotificationBehavior DiscussionNotificationBehavior => DiscussionNotificationBehavior.Custom;

		/// <summary>
		/// A new empty set is built on every read; Create reads it once, so the built type keeps
		/// the instance from that read.
		/// </summary>
		public virtual HashSet<SecurityClassification> AllowedSecurityClassifications => new HashSet<SecurityClassification>();

		public virtual DiscussionMessageReceiverScope DiscussionMessageReceiverScope => DiscussionMessageReceiverScope.All;

		/// <summary>
		/// Stage names in order; a new list is built on each read, so an override returns its own
		/// list rather than editing this one.
		/// </summary>
		public virtual IReadOnlyList<string> ApprovementWorkflow => new List<string>()
		{
			"InnerEmployeeApproving",
			"InnerChiefApproving",
			"OuterApproving",
			"Ratification",
			"ReceiverApproving",
		};

		/// <summary>
		/// Each read runs RemoveAll and the whole Add chain on the shared builder from the field.
		/// An override must still yield actions whose CommandType is CreateDocumentCommand and
		/// EditDocumentCommand, because Create looks them up with the indexer and throws
		/// KeyNotFoundException otherwise; two actions with the same CommandType make the
		/// ToDictionary in Create throw ArgumentException.
		/// </summary>
		public virtual DocumentTypeActionListBuilder Actions =>
			_actionListBuilder
				.RemoveAll()
				.Add<AcceptDocumentAction>()
				.Add<AcquaintanceWithDocumentAction>()
				.Add<DelegateSignDocumentAction>()
				.Add<EditDocumentAction>()
				.Add<CreateDocumentAction>()
				.Add<EscalateSignDocumentAction>()
				.Add<GiveBackSignDocumentAction>()
				.Add<ImplementDocumentAction>()
				.Add<MarkAsReadyForImplementDocumentAction>()
				.Add<RefuseToApproveDocumentAction>()
				.Add<RefuseToImplementDocumentAction>()
				.Add<RejectDocumentAction>()
				.Add<ReturnToWorkDocumentAction>()
				.Add<BackToWorkDocumentAction>()
				.Add<RevokeDocumentAction>()
				.Add<RevokeSignDocumentAction>()
				.Add<SendToAcquaintanceDocumentAction>()
				.Add<ResendToApprovementDocumentAction>()
				.Add<SendToApprovementDocumentAction>()
				.Add<TakeInWorkDocumentAction>()
				.Add<SetAnswerDocumentAction>()
				.Add<AddImplementationDocumentAction>()
				.Add<SetImplementationDocumentAction>()
				.Add<EditImplementationSlotDocumentAction>()
				.Add<SetOneselfImplementorDocumentAction>()
				.Add<UnsetOneselfImplementorDocumentAction>()
				.Add<RevertRejectDocumentAction>()
				.Add<RevertAcceptDocumentAction>()
				.Add<RevertRefuseToApproveDocumentAction>()
				.Add<RevertEditDocumentAction>()
				.Add<SetResponsiblesDocumentAction>()
				.Add<SetOneselfResponsibleDocumentAction>()
				.Add<UnsetOneselfResponsibleDocumentAction>()
				.Add<SendToPreapprovementDocumentAction>()
				.Add<PreapproveDocumentAction>()
				.Add<PrerejectDocumentAction>()
				.Add<SetControllersDocumentAction>()
				.Add<SetOneselfControllerDocumentAction>()
				.Add<UnsetOneselfControllerDocumentAction>()
				.Add<AddToControlDocumentAction>()
				.Add<DeleteDocumentAction>()
				.Add<RemoveFromControlDocumentAction>()
				.Add<UpdateAccessDocumentAction>()
				.Add<TakeInWorkResponsibilityDocumentAction>()
				.Add<RefuseToImplementResponsibilityDocumentAction>()
				.Add<ReturnToWorkResponsibilityDocumentAction>()
				.Add<RevokeAcquaintanceDocumentAction>()
				.Add<FinishCoordinationDocumentAction>()
				.Add<BackToCoordinationDocumentAction>()
				.Add<EditAcquaintanceCommentDocumentAction>()
				.Add<SetScratchListDocumentAction>()
				.Add<EditAcquaintanceDistributionAction>()
				.Add<SetDeadlineDocumentAction>()
				.Add<RequestDeadlinePostponementDocumentAction>()
				.Add<AcceptDeadlinePostponementDocumentAction>()
				.Add<RejectDeadlinePostponementDocumentAction>()
				.Add<VerifyDocumentAction>()
				.Add<DelegateVerificationDocumentAction>()
			    .Add<RevokeImplementationSlotDocumentAction>()
				.Add<EditApprovementDocumentAction>()
				.Add<AddReceiversDocumentAction>()
				.Add<SendToCoordinationDocumentAction>()
				.Add<RevokeCoordinationDocumentAction>();

		/// <summary>
		/// Registers triggers that the builder's result groups under type keys; CreateTriggersMap
		/// in Create expands those keys into per-trigger-type and per-action-type lists.
		/// </summary>
		public virtual DocumentTypeTriggerListBuilder Triggers =>
			_triggerListBuilder
				.Set<StartApprovementDocumentTrigger>()
				.Set<EndApprovementDocumentTrigger>()
				.Set<StartImplementationDocumentTrigger>()
				.Set<EndImplementationDocumentTrigger>()
				.Set<StartVerificationDocumentTrigger>()
				.Set<StartAcquiantanceDocumentTrigger>()
				.Set<AutoImplementDocumentTrigger>()
				.Set<DelegationTransferDocumentTrigger>()
				.Set<StartApprovementAutoDelegateByRulesTrigger>()
				.Set<StartImplementationAutoDelegateByRulesTrigger>()
				.Set<AcquaintanceDistributionEndApprovementTrigger>()
				.Set<SetReferencesDocumentTrigger>()
				.Set<UpgradeDigitalSignatureDocumentTrigger>()
				.Set<DeleteDocumentPushTrigger>()
				.Set<UpdateAccessDocumentRemovedAccessorPushTrigger>()
				.Set<UpdateAccessDocumentAddedAccessorPushTrigger>()
				.Set<RevokeAcquaintanceDocumentPushTrigger>()
				.Set<SetOneselfControllerDocumentPushTrigger>()
				.Set<UnsetOneselfControllerDocumentPushTrigger>()
				.Set<AddImplementationDocumentPushTrigger>()
				.Set<EditImplementationSlotDocumentPushTrigger>()
				.Set<RevokeImplementationSlotDocumentPushTrigger>()
				.Set<AcceptDocumentAuthorPushTrigger>()
				.Set<AcceptDocumentControlPushTrigger>()
				.Set<AcceptDocumentResponsiblePushTrigger>()
				.Set<AcquaintanceWithDocumentPushTrigger>()
				.Set<DelegateSignDocumentPushTrigger>()
				.Set<EditDocumentAuthorPushTrigger>()
				.Set<EditDemandEditorPushTrigger>()
				.Set<CreateDocumentAuthorPushTrigger>()
				.Set<EscalateSignDocumentPushTrigger>()
				.Set<GiveBackSignDocumentResponsiblePushTrigger>()
				.Set<GiveBackSignDocumentInitiatorPushTrigger>()
				.Set<ImplementDocumentAuthorSupervisorApproversPushTrigger>()
				.Set<ImplementDocumentControlAndAuthorPushTrigger>()
				.Set<ImplementDocumentMemberPushTrigger>()
				.Set<ImplementDocumentControlTrigger>()
				.Set<RefuseToApproveDocumentAuthorPushTrigger>()
				.Set<RefuseToApproveDocumentControlPushTrigger>()
				.Set<RefuseToApproveDocumentResponsiblePushTrigger>()
				.Set<RefuseToImplementDocumentAuthorPushTrigger>()
				.Set<RefuseToImplementDocumentControlPushTrigger>()
				.Set<RefuseToImplementDocumentResponsiblePushTrigger>()
				.Set<RejectDocumentAuthorPushTrigger>()
				.Set<RejectDocumentAuthorSupervisorApproversPushTrigger>()
				.Set<RejectDocumentControlPushTrigger>()
				.Set<RejectDocumentResponsiblePushTrigger>()
				.Set<ReturnToWorkDocumentControlPushTrigger>()
				.Set<ReturnToWorkDocumentSlotMemberPushTrigger>()
				.Set<ReturnToWorkDocumentAuthorPushTrigger>()
				.Set<BackToWorkDocumentPushTrigger>()
				.Set<BackToWorkDocumentRevokedPushTrigger>()
				.Set<RevokeDocumentPushTrigger>()
				.Set<RevokeSignDocumentPushTrigger>()
				.Set<ResendToApprovementDocumentControlPushTrigger>()
				.Set<ResendToApprovementDocumentAuthorPushTrigger>()
				.Set<SendToApprovementDocumentAuthorPushTrigger>()
				.Set<TakeInWorkDocumentPushTrigger>()
				.Set<RevertRejectDocumentAuthorPushTrigger>()
				.Set<RevertRejectDocumentControlPushTrigger>()
				.Set<RevertRejectDocumentResponsiblePushTrigger>()
				.Set<RevertAcceptDocumentAuthorPushTrigger>()
				.Set<RevertAcceptDocumentControlPushTrigger>()
				.Set<RevertAcceptDocumentResponsiblePushTrigger>()
				.Set<RevertRefuseToApproveDocumentAuthorPushTrigger>()
				.Set<RevertRefuseToApproveDocumentControlPushTrigger>()
				.Set<RevertRefuseToApproveDocumentResponsiblePushTrigger>()
				.Set<SetResponsiblesDocumentAssignedPushTrigger>()
				.Set<SetResponsiblesDocumentAssignedOrgUnitPushTrigger>()
				.Set<SetResponsiblesDocumentAssignedOrgGroupPushTrigger>()
				.Set<SetResponsiblesDocumentFiredPushTrigger>()
				.Set<SetControllersDocumentAssignedPushTrigger>()
				.Set<SetControllersDocumentFiredPushTrigger>()
				.Set<SetOneselfResponsibleDocumentPushTrigger>()
				.Set<UnsetOneselfResponsibleDocumentPushTrigger>()
				.Set<SendToPreapprovementDocumentPushTrigger>()
				.Set<PreapproveDocumentSenderPushTrigger>()
				.Set<PrerejectDocumentSenderPushTrigger>()
				.Set<MarkAsReadyForImplementDocumentPushTrigger>()
				.Set<RefuseToImplementResponsibilityDocumentPushTrigger>()
				.Set<TakeInWorkResponsibilityDocumentPushTrigger>()
				.Set<ReturnToWorkResponsibilityDocumentPushTrigger>()
				.Set<RemoveFromControlDocumentPushTrigger>()
				.Set<SetAnswerDocumentPushTrigger>()
				.Set<SaveDocumentPushTrigger>()
				.Set<StartApprovementDocumentPushTrigger>()
				.Set<StartImplementationDocumentResponsiblePushTrigger>()
				.Set<StartAcquaintanceDocumentListenerPushTrigger>()
				.Set<StartAcquaintanceDemandOwnerPushTrigger>()
				.Set<AcceptDeadlinePostponementDocumentPushTrigger>()
				.Set<RequestDeadlinePostponementDocumentPushTrigger>()
				.Set<RejectDeadlinePostponementDocumentPushTrigger>()
				.Set<SetDeadlineDocumentPushTrigger>()
				.Set<StartVerificationDocumentPushTrigger>()
				.Set<EditApprovementDocumentPushTrigger>()
				.Set<VerifyDocumentPushTrigger>()
				.Set<DelegateSignDocumentAccessTrigger>()
				.Set<EscalateSignDocumentAccessTrigger>()
				.Set<TakeInWorkDocumentAccessTrigger>()
				.Set<SetResponsiblesDocumentAccessTrigger>()
				.Set<SendToPreapprovementDocumentAccessTrigger>()
				.Set<UpdateAccessDocumentAccessTrigger>()
				.Set<SetControllersDocumentAccessTrigger>()
				.Set<AddImplementationDocumentAccessTrigger>()
				.Set<EditImplementationSlotDocumentAccessTrigger>()
				.Set<SetImplementationDocumentAccessTrigger>()
				.Set<SendToApprovementDocumentAccessTrigger>()
				.Set<StartApprovementDocumentAccessTrigger>()
				.Set<StartImplementationDocumentAccessTrigger>()
				.Set<StartAcquaintanceDocumentAccessTrigger>()
				.Set<DelegateVerificationDocumentAccessTrigger>();

		/// <summary>
		/// Builds a new DocumentType on each call, reading each virtual member once; the built type
		/// keeps the values from that read.
		/// </summary>
		public DocumentType Create()
		{
			// CreateOnlyByApplications and CreateScope stay null when their source is null, which
			// CanCreateDocument reads as no restriction, while ViewScope falls back to an empty
			// list.
			var type = new DocumentType
			{
				Id = TypeId,
				ModelType = typeof(TDocument),
				Name = Name,
				ShortName = ShortName,
				Category = Category,
				CreateOnlyByApplications = CreateOnlyByApplications?.ToList(),
				AllowImplementation = AllowImplementation,
				DisableReceiverApprovementDelegation = DisableReceiverApprovementDelegation,
				DisableReceiverApprovementEscalation = DisableReceiverApprovementEscalation,
				AllowPendingImplementation = AllowPendingImplementation,
				AllowPendingImplementationDelegation = AllowPendingImplementationDelegation,
				AllowMultipleRefusingToImplement = AllowMultipleRefusingToImplement,
				DisableMultipleImplementationDelegation = DisableMultipleImplementationDelegation,
				DisableImplementationDelegationToOrgUnits = DisableImplementationDelegationToOrgUnits,
				DisableImplementationDelegationToOrgGroups = DisableImplementationDelegationToOrgGroups,
				AutoImplementBehavior = AutoImplementBehavior,
				DiscussionNotificationBehavior = DiscussionNotificationBehavior,
				ApprovementScope = ApprovementScope,
				InnerChiefApproverIsRequired = InnerChiefApproverIsRequired,
				CanGetVerifiedDocument = CanGetVerifiedDocument,
				CanGetVerifiedAttachment = CanGetVerifiedAttachment,
				AddFooterDocumentAttachments = AddFooterDocumentAttachments,
				CreateScope = CreateScope?.ToList(),
				ViewScope = ViewScope?.ToList() ?? new List<Guid>(),
				CoordinationBehaviour = CoordinationBehaviour,
				PrintingTemplate = PrintingTemplate,
				Parts = new DocumentTypePartProvider(PartTypes),
				GetDocumentTypeHint = doc => GetDocumentTypeHint((TDocument) doc),
				PredeadlineOffset = PredeadlineOffset,
			    IncreaseAttentionToNotifications = IncreaseAttentionToNotifications,
				AllowedSecurityClassifications = AllowedSecurityClassifications,
				ApprovementWorkflow = ApprovementWorkflow,
				DiscussionMessageReceiverScope = DiscussionMessageReceiverScope
			};

			// Keys are command types, and ToDictionary throws ArgumentException when two actions
			// share a CommandType. This map has to exist before the trigger map and the send,
			// resend, create and edit lookups below.
			type.CommandTypeActionMap = Actions.GetResult().ToDictionary(x => x.CommandType, x => x);

			// CreateTriggersMap is a local function declared further down; C# allows calling it
			// before its declaration.
			type.TriggersMap = CreateTriggersMap(Triggers, type.CommandTypeActionMap.Values);

			// None of the fields that CreateDraft fills in are assigned here.
			type.CreateEmptyDocument = () => new TDocument();

			// Passes the type being built, so drafts point back at this very DocumentType
			// instance.
			type.CreateDraftDocument = (p, id) => CreateDraft(type, p, id);

			type.CanCreateDocument = p => CanCreateDocument(type, p);

			type.CanViewDocuments = p => CanViewDocuments(type, p);

			// The cast means the delegate accepts only TDocument instances and throws
			// InvalidCastException for others.
			type.GetActionsFor = (doc, p, a) => GetActionsFor((TDocument) doc, p, a);

			// Maps a trigger type or an action type to the triggers that apply to it. A raw key
			// matches when it is the same type as, or a base class or interface of, the trigger
			// type or the action's CommandType. Triggers from all matching keys are deduplicated
			// and sorted by Order. For example, keys K1 with [T (Order 2)] and K2 with [T, U
			// (Order 1)], both matching, give [U, T].
			IReadOnlyDictionary<Type, IReadOnlyList<IDocumentTrigger>> CreateTriggersMap(DocumentTypeTriggerListBuilder builder, IEnumerable<IDocumentAction> actions)
			{
				var rawTriggersMap = builder.GetResult();

				// Every runtime trigger type that appears in any registration, listed once.
				var triggerTypes =
					rawTriggersMap.Values.SelectMany(x => x)
						.Select(x => x.GetType())
						.Distinct()
						.ToList();

				var dictionary = new Dictionary<Type, List<IDocumentTrigger>>();

				foreach (var triggerType in triggerTypes)
				{
					// OrderBy is stable, so triggers with equal Order keep the order in which the
					// matching keys and their lists were enumerated.
					var triggers = rawTriggersMap.Keys
						.Where(x => x.IsAssignableFrom(triggerType))
						.SelectMany(x => rawTriggersMap[x])
						.Distinct()
						.OrderBy(x => x.Order)
						.ToList();

					// Types with no matching key are left out of the map rather than given an
					// empty list.
					if (triggers.Any())
					{
						dictionary.Add(triggerType, triggers);
					}
				}

				// Matching uses the action's CommandType, but the entry is keyed by the action's
				// runtime type. Dictionary.Add throws ArgumentException if that runtime type is
				// already a key, such as two actions of one class, or an action class that is also
				// a trigger type.
				foreach (var action in actions)
				{
					var triggers = rawTriggersMap.Keys
						.Where(x => x.IsAssignableFrom(action.CommandType))
						.SelectMany(x => rawTriggersMap[x])
						.Distinct()
						.OrderBy(x => x.Order)
						.ToList();

					if (triggers.Any())
					{
						dictionary.Add(action.GetType(), triggers);
					}
				}

				// Copies into a new dictionary so that each value is exposed as IReadOnlyList.
				return dictionary
					.ToDictionary(x => x.Key, x => (IReadOnlyList<IDocumentTrigger>) x.Value);
			}

			// Prefers the action for SendToApprovementDocumentCommand and falls back to the one
			// for RegisterDocumentCommand; if neither exists the indexer throws
			// KeyNotFoundException. ResendAction follows the same pattern, with
			// SaveDocumentCommand as its fallback.
			type.SendAction = type.CommandTypeActionMap.GetValueOrDefault(typeof(SendToApprovementDocumentCommand))
			                  ?? type.CommandTypeActionMap[typeof(RegisterDocumentCommand)];
			type.ResendAction = type.CommandTypeActionMap.GetValueOrDefault(typeof(ResendToApprovementDocumentCommand))
			                    ?? type.CommandTypeActionMap[typeof(SaveDocumentCommand)];
			// CreateAction and EditAction have no fallback, so both commands must be present in
			// the map.
			type.CreateAction = type.CommandTypeActionMap[typeof(CreateDocumentCommand)];
			type.EditAction = type.CommandTypeActionMap[typeof(EditDocumentCommand)];

			return type;
		}

		/// <summary>
		/// Id is the given one or a new Guid. The draft gets Draft state, the Draft number,
		/// SystemTime.Now as its create date and the given author profile. The method only builds
		/// and returns the object.
		/// </summary>
		public virtual TDocument CreateDraft(DocumentType type, Profile profile, Guid? id = null)
		{
			var document = new TDocument
			{
				Id = id ?? Guid.NewGuid(),
				AuthorProfile = profile,
				State = DocumentState.Draft,
				CreateDate = SystemTime.Now,
				Number = DocumentNumber.Draft,
				Type = type
			};

			return document;
		}

		/// <summary>
		/// Checks run in a fixed order, and the first failing one returns false: creator
		/// permission, then the configured disabled-type names, then the client-application list,
		/// then CreateScope. Disabled names are matched on Name, case-insensitive in the current
		/// culture. A null CreateScope allows everyone who passed the earlier checks, while an
		/// empty one allows nobody.
		/// </summary>
		public virtual bool CanCreateDocument(DocumentType type, Profile profile)
		{
			if (!ProfileContexts.For(profile).Permissions.Contains(ProfilePermission.DocumentCreator))
			{
				return false;
			}

			var config = Service<DemandsConfiguration>.GetInstance();

			if (config.DisabledDocumentTypes != null &&
			    config.DisabledDocumentTypes.Contains(type.Name, StringComparer.CurrentCultureIgnoreCase))
			{
				return false;
			}

			if (type.CreateOnlyByApplications != null)
			{
				var clientId = BussinessTransactionContext.ClientApplication;

				if (!type.CreateOnlyByApplications.Contains(clientId))
				{
					return false;
				}
			}
			
			if (type.CreateScope == null)
			{
				return true;
			}

			// Holder ids of the profile; a direct overlap with CreateScope is enough to allow
			// creation.
			var profileHolders = profile.GetHolders();

			if (type.CreateScope.Intersect(profileHolders).Any())
			{
				return true;
			}

			// Otherwise each scope id is looked up as an org group, and lookups that return null
			// are skipped. A group matches when its composition's HoldersIds share any id with the
			// profile's holders. For example, CreateScope [G], where G's composition lists holder
			// H, and a profile with holders [H] gives true.
			var orgGroupService = Service<IOrgGroupService>.GetInstance();

			// The query is lazy and Any stops at the first matching group, so groups after it are
			// not looked up.
			var found =
				type.CreateScope
					.Select(x => orgGroupService.Get(x))
					.Where(x => x != null)
					.Select(x => orgGroupService.GetComposition(x))
					.Any(x => profileHolders.Intersect(x.HoldersIds).Any())
				;

			return found;
		}

		/// <summary>
		/// Unlike the other checks, this method is not virtual. A null ViewScope denies view;
		/// otherwise a profile sees the type's documents when its holders contain the type's Id or
		/// share any id with ViewScope.
		/// </summary>
		public bool CanViewDocuments(DocumentType type, Profile profile)
		{
			if (type.ViewScope == null)
			{
				return false;
			}

			var profileHolders = profile.GetHolders();

			return profileHolders.Contains(type.Id) || type.ViewScope.Intersect(profileHolders).Any();
		}

		/// <summary>
		/// Starts from the actions on the document's own type, not this factory's, and drops that
		/// type's CreateAction. Outside the admin portal it also drops the scratch-list action via
		/// Except&lt;SetScratchListDocumentCommand&gt;. Each call returns a new list.
		/// </summary>
		public virtual List<IDocumentAction> GetActionsFor(TDocument document, Profile profile, WellKnownApplication application)
		{
			var actions = document.Type.Actions.Except(document.Type.CreateAction).ToList();

			if (application != WellKnownApplication.AdminPortal)
			{
				actions = actions.Except<SetScratchListDocumentCommand>().ToList();
			}

			return actions.ToList();
		}
	}
}

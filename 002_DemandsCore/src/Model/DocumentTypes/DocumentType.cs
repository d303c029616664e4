/*
 * Describes one kind of document as a configuration object: plain flags and settings, plus
 * delegate slots that the owning code fills in to create drafts, check rights and build action
 * lists. Commands are routed to actions, and actions or triggers to follow-up triggers, through
 * dictionaries keyed by runtime Type. CreateDraft and SafeCreateDraft both call the
 * CreateDraftDocument delegate. SafeCreateDraft calls it only after CanCreateDocument approves the
 * profile, so both delegates must be assigned before drafting.
 */
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using System;
using System.Collections.Generic;

namespace Demands.Core.Model.DocumentTypes
{
	public class DocumentType : Entity
	{
		public Type ModelType { get; set; }
		public string Name { get; set; }
		public string ShortName { get; set; }
		public string Category { get; set; }
		public string Description { get; set; }
		public bool AllowImplementation { get; set; }
		public bool DisableReceiverApprovementDelegation { get; set; }
		public bool DisableReceiverApprovementEscalation { get; set; }
		public bool AllowPendingImplementationDelegation { get; set; }
		public bool AllowPendingImplementation { get; set; }
		public bool AllowMultipleRefusingToImplement { get; set; }
		public bool DisableMultipleImplementationDelegation { get; set; }
		public bool DisableImplementationDelegationToOrgUnits { get; set; }
		public bool DisableImplementationDelegationToOrgGroups { get; set; }
		public bool InnerChiefApproverIsRequired { get; set; }
		public bool CanGetVerifiedDocument { get; set; }
		public bool CanGetVerifiedAttachment { get; set; }

		/// <summary>
		/// Активна ли настройка добавления вложений во всех футерах документа документа
		/// </summary>
		public bool AddFooterDocumentAttachments { get; set; }

		public AutoImplementBehavior AutoImplementBehavior { get; set; }

		public DiscussionNotificationBehavior DiscussionNotificationBehavior { get; set; }

		public ApprovementScope ApprovementScope { get; set; }
		public bool IncreaseAttentionToNotifications { get; set; }
		public string PrintingTemplate { get; set; }
		public TimeSpan PredeadlineOffset { get; set; }

		/// <summary>
		/// Keys are exact runtime command types. GetActionFor looks up command.GetType(), so a
		/// command subclass does not match an entry registered for its base type.
		/// </summary>
		public IReadOnlyDictionary<Type, IDocumentAction> CommandTypeActionMap { get; set; }

		/// <summary>
		/// Reads the values of whichever map is currently assigned each time it is accessed.
		/// </summary>
		public IEnumerable<IDocumentAction> Actions => CommandTypeActionMap.Values;

		/// <summary>
		/// Keyed by the runtime type of an action or trigger. Each entry lists the triggers that
		/// GetTriggersFor returns for that type.
		/// </summary>
		public IReadOnlyDictionary<Type, IReadOnlyList<IDocumentTrigger>> TriggersMap { get; set; }

		public IReadOnlyCollection<DocumentField> Fields { get; set; } = new List<DocumentField>();

		public IReadOnlyCollection<WellKnownApplication> CreateOnlyByApplications { get; set; }

		public IReadOnlyCollection<Guid> CreateScope { get; set; }
		public IReadOnlyCollection<Guid> ViewScope { get; set; }

		/// <summary>
		/// Фабрика (конструктор) черновиков
		/// </summary>
		public Func<Profile, Guid?, Document> CreateDraftDocument { get; set; }

		/// <summary>
		/// Фабрика (конструктор) пустых документов (без заполнения стандартных свойств) для восстановления
		/// </summary>
		public Func<Document> CreateEmptyDocument { get; set; }

		/// <summary>
		/// Проверка прав создания
		/// </summary>
		public Func<Profile, bool> CanCreateDocument { get; set; }

		/// <summary>
		/// Проверка прав просмотра (в версионном аудите)
		/// </summary>
		public Func<Profile, bool> CanViewDocuments { get; set; }

		/// <summary>
		/// Формирование списка действий для документа. Зависит от состояния и прав, в т.ч. административных
		/// </summary>
		public Func<Document, Profile, WellKnownApplication, List<IDocumentAction>> GetActionsFor { get; set; }

		public CoordinationBehaviour CoordinationBehaviour { get; set; }

		/// <summary>
		/// Допустимые гриффы
		/// </summary>
		public IReadOnlySet<SecurityClassification> AllowedSecurityClassifications { get; set; }

		public DiscussionMessageReceiverScope DiscussionMessageReceiverScope { get; set; }

		public IReadOnlyList<string> ApprovementWorkflow { get; set; }

		/// <summary>
		/// These four setters are internal, so only code in this assembly can assign the standard
		/// actions.
		/// </summary>
		public IDocumentAction CreateAction { get; internal set; }
		public IDocumentAction EditAction { get; internal set; }
		public IDocumentAction SendAction { get; internal set; }
		public IDocumentAction ResendAction { get; internal set; }

		public Func<Document, string> GetDocumentTypeHint { get; set; }

		public DocumentTypePartProvider Parts { get; set; }

		/// <summary>
		/// Does no rights check, so use SafeCreateDraft when the profile's permission must be
		/// enforced. A null id is passed to the factory unchanged.
		/// </summary>
		public Document CreateDraft(Profile profile, Guid? id = null)
		{
			return CreateDraftDocument(profile, id);
		}

		public Document SafeCreateDraft(Profile profile, Guid? id = null)
		{
			// Throws before the factory runs, so no draft is built for a profile that
			// CanCreateDocument rejects.
			if (!CanCreateDocument(profile))
			{
				throw new InvalidOperationException($"Профиль '{profile}' не имеет прав на создание документа '{Name}'");
			}

			return CreateDraftDocument(profile, id);
		}

		public IDocumentAction GetActionFor(IDocumentCommand command)
		{
			// Returns null when the command's type has no entry, so callers must handle a missing
			// action.
			return CommandTypeActionMap.GetValueOrDefault(command.GetType());
		}

		public IReadOnlyList<IDocumentTrigger> GetTriggersFor(IDocumentActionOrTrigger actionOrTrigger)
		{
			// Substitutes an empty array for a missing entry, so callers can iterate the result
			// without a null check.
			return TriggersMap.GetValueOrDefault(actionOrTrigger.GetType()) ?? Array.Empty<IDocumentTrigger>();
		}

		public override string ToString()
		{
			return Name;
		}
	}
}

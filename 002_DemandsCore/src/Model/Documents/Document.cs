using Demands.Core.Model.Commands;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Solo.Toolbox.Extensions;

namespace Demands.Core.Model.Documents;

/// <summary>
/// Document.
/// </summary>
public class Document : Entity, IHaveCustomFields, IHaveAttachments
{
	/// <summary>
	/// Creates a new instance of the <see cref="Document"/> class.
	/// </summary>
	public Document()
	{
		// Every collection is created up front so callers and the removal methods never meet a
		// null list.
		Attachments = new List<Attachment>();
		CustomFields = new Dictionary<string, object?>();
		History = new List<DocumentHistoryItem>();
		Approvement = new List<ApprovementSlot>();
		Acquaintance = new List<AcquaintanceSlot>();
		Implementation = new List<ImplementationSlot>();
		AccessList = new List<DocumentAccessPermission>();
		Control = new List<DocumentControlSeat>();
		DiffSnapshots = new List<DocumentDiffSnapshot>();
		Relations = new List<DocumentRelationInfo>();
		Scratches = new List<ScratchList>();
		Empowerment = new List<EmpowermentSlot>();
		ImplementationControl = new List<ImplementationControlSeat>();
		CommandDrafts = new List<DocumentCommand>();
		Verification = new List<VerificationSlot>();
		ImplementationTasks = new List<ImplementationTask>();
	}
	
	/// <summary>
	/// Subject.
	/// </summary>
	public string? Title { get; set; }

	/// <summary>
	/// Text.
	/// </summary>
	public string? Text { get; set; }

	/// <summary>
	/// Type.
	/// </summary>
	public DocumentType? Type { get; set; }

	/// <summary>
	/// Create date. Doesn't depended on local time zone. 
	/// </summary>
	public DateTime CreateDate { get; set; }

	/// <summary>
	/// Document number.
	/// </summary>
	public DocumentNumber? Number { get; set; }

	/// <summary>
	/// Deadline.
	/// </summary>
	public DateTime? Deadline { get; set; }

	/// <summary>
	/// Status (processing, implemented, etc).
	/// </summary>
	public DocumentState State { get; set; }

	/// <summary>
	/// AuthorProfile.
	/// </summary>
	public Profiles.Profile? AuthorProfile { get; set; }

	/// <summary>
	/// Access behaviors.
	/// </summary>
	public DocumentAccessBehavior? AccessBehavior { get; set; }

	/// <summary>
	/// Acquaintance behavior.
	/// </summary>
	public DocumentAcquaintanceBehavior? AcquaintanceBehavior { get; set; }
	
	/// <summary>
	/// Security Classification.
	/// </summary>
	public SecurityClassification SecurityClassification { get; set; }

	/// <summary>
	/// Security Classification Number.
	/// </summary>
	public string? SecurityClassificationNumber { get; set; }

	/// <summary>
	/// Объединенная коллекция свойств документа.
	/// </summary>
	public Dictionary<string, object?> CustomFields { get; set; }

	/// <summary>
	/// Связи с другими документами.
	/// </summary>
	public List<DocumentRelationInfo> Relations { get; internal set; }

	/// <summary>
	/// Исходный документ, от которого был получен ответ.
	/// </summary>
	public DocumentInfo? Request
	{
		// Throws if more than one RequestAnswer relation exists; the setter keeps at most one.
		get => Relations.SingleOrDefault(x => x.Type == DocumentRelationType.RequestAnswer)?.Source;
		set
		{
			// Replaces rather than appends, so assigning keeps a single RequestAnswer relation;
			// null just clears it.
			Relations.RemoveAll(x => x.Type == DocumentRelationType.RequestAnswer);
			
			if (value != null)
			{
				Relations.Add(new DocumentRelationInfo
				{
					Type = DocumentRelationType.RequestAnswer,
					Source = value
				});
			}
		}
	}

	/// <summary>
	/// Версии отдельных полей.
	/// </summary>
	public Dictionary<Guid, DateOnly> Versions { get; set; } = new();

	/// <summary>
	/// Distribution for acquaintance.
	/// </summary>
	public AcquaintanceDistribution AcquaintanceDistribution { get; set; } = new();

	/// <summary>
	/// Простановки дат версий (для формы редактирования проекта).
	/// </summary>
	public List<DocumentDiffSnapshot> DiffSnapshots { get; set; }

	/// <summary>
	/// Заготовки доборных комманд.
	/// </summary>
	public List<DocumentCommand> CommandDrafts { get; set; }

	/// <summary>
	/// Вложения.
	/// </summary>
	public List<Attachment> Attachments { get; set; }

	/// <summary>
	/// Резолюции.
	/// </summary>
	public List<ScratchList> Scratches { get; internal set; }

	/// <summary>
	/// История документа.
	/// </summary>
	public List<DocumentHistoryItem> History { get; internal set; }

	/// <summary>
	/// Этапы согласования.
	/// </summary>
	public List<ApprovementSlot> Approvement { get; internal set; }

	/// <summary>
	/// Этапы ознакомления.
	/// </summary>
	public List<AcquaintanceSlot> Acquaintance { get; internal set; }

	/// <summary>
	/// Этапы внесения проекта документа.
	/// </summary>
	public List<ImplementationSlot> Implementation { get; internal set; }

	/// <summary>
	/// Этапы согласования приказов.
	/// </summary>
	public List<EmpowermentSlot> Empowerment { get; internal set; }

	/// <summary>
	/// Задачи по исполнению проекта согласно ЭП.
	/// </summary>
	public List<VerificationSlot> Verification { get; internal set; }

	/// <summary>
	/// Поручения по исполнению проекта.
	/// </summary>
	public List<ImplementationTask> ImplementationTasks { get; internal set; }

	/// <summary>
	/// Группы доступа.
	/// </summary>
	public List<DocumentAccessPermission> AccessList { get; internal set; }

	/// <summary>
	/// График контроля (по документу).
	/// </summary>
	public List<DocumentControlSeat> Control { get; internal set; }

	/// <summary>
	/// График контроля (по согласованию).
	/// </summary>
	public List<ImplementationControlSeat> ImplementationControl { get; set; }

	/// <summary>
	/// Получает значение свойства-коллекции либо инициализирует его.
	/// </summary>
	/// <typeparam name="T">Тип свойства.</typeparam>
	protected T GetCollectionFieldValue<T>(string name)
		where T : System.Collections.IEnumerable, new()
	{
		var value = GetFieldValue<T>(name);
		if (value == null)
		{
			// A missing or null field is stored as a new empty collection, so later reads return
			// the same instance and edits to it persist in CustomFields.
			value = new();
			SetFieldValue(name, value);
		}

		return value;
	}

	/// <summary>
	/// Задает значение свойства-коллекции.
	/// </summary>
	/// <param name="name">Имя поля.</param>
	/// <param name="value">Значение поля.</param>
	protected void SetCollectionFieldValue<T>(string name, T? value)
		where T : System.Collections.IEnumerable, new()
	{
		SetFieldValue(name, value != null ? value : new T());
	}

	/// <summary>
	/// Получает значение свойства.
	/// </summary>
	/// <param name="name">Имя свойства.</param>
	/// <typeparam name="T">Тип свойства.</typeparam>
	/// <returns>Значение свойства.</returns>
	protected T? GetFieldValue<T>(string name)
	{
		// A missing key and a stored null both give default; the cast throws if the stored object
		// is of another type.
		if (CustomFields.ContainsKey(name))
			return (T?) CustomFields.GetOrDefault(name);

		return default;
	}

	/// <summary>
	/// Задает значение свойства.
	/// </summary>
	/// <param name="name">Имя поля.</param>
	/// <param name="value">Значение поля.</param>
	protected void SetFieldValue<T>(string name, T value)
	{
		// Adds or overwrites, so setting never throws on a duplicate key.
		if (CustomFields.ContainsKey(name))
			CustomFields[name] = value;
		else
			CustomFields.Add(name, value);
	}

	/// <summary>
	/// Задает Гриф секретности документа даже если он запрещен для типа обращения. Возвращает Общий, если значение запрещено типом обращения.
	/// </summary>
	/// <param name="value">Значение Грифа секретности документа.</param>
	public void SafeSetSecurityClassification(SecurityClassification value)
	{
		// Type must be set before this call. A value the type does not allow is replaced by
		// Regular.
		var classification = Type!.AllowedSecurityClassifications.Contains(value)
			? value
			: SecurityClassification.Regular;

		// The classification number belongs to the old classification, so it is dropped only when
		// the classification actually changes.
		if (SecurityClassification != classification)
			RemoveSecurityClassificationNumber();
		
		SecurityClassification = classification;
	}

	/// <summary>
	/// Удаление номера грифа секретности документа.
	/// </summary>
	protected virtual void RemoveSecurityClassificationNumber()
	{
		SecurityClassificationNumber = null;
	}

	/// <summary>
	/// Remove all implementations.
	/// </summary>
	public void RemoveImplementation()
	{
		// Iterates over a copy because RemoveImplementation(slot) modifies Implementation.
		Implementation.ToList().ForEach(RemoveImplementation);
	}

	/// <summary>
	/// Remove implementation.
	/// </summary>
	public virtual void RemoveImplementation(ImplementationSlot slot)
	{
		// Verification entries for the slot go with it, and then any task that no slot or
		// delegation still references is removed.
		Implementation.Remove(slot);
		
		Verification.RemoveAll(x => x.ImplementationSlot == slot);
		// A copy is needed because RemoveImplementationTaskIfPossible may remove from
		// ImplementationTasks.
		ImplementationTasks.ToList().ForEach(RemoveImplementationTaskIfPossible);
	}

	/// <summary>
	/// Remove implementation task if has no implementations.
	/// </summary>
	public void RemoveImplementationTaskIfPossible(ImplementationTask task)
	{
		// A task is kept while any remaining slot or any of its delegations still points to it.
		if (Implementation.Any(x => x.Task == task || x.Delegations.Any(d => d.Task == task)))
			return;
		
		ImplementationTasks.Remove(task);
		// Control seats of the removed task would otherwise stay with no task behind them.
		ImplementationControl.RemoveAll(x => x.ImplementationTask == task);
	}

	/// <summary>
	/// Remove approvement.
	/// </summary>
	public virtual void RemoveApprovement()
	{
		Approvement.Clear();
	}

	/// <summary>
	/// Remove acquaintance.
	/// </summary>
	public virtual void RemoveAcquaintance()
	{
		Acquaintance.Clear();
	}

	/// <summary>
	/// Gets list item title (for global documents search).
	/// </summary>
	public virtual string? GetListItemTitle()
	{
		return Title;
	}

	/// <summary>
	/// Gets list item subtitle (for global documents search).
	/// </summary>
	public virtual string? GetListItemSubtitle()
	{
		return null;
	}

	/// <summary>
	/// Determines if user can send message to document comments.
	/// </summary>
	public virtual bool CanSendDiscussionMessage(Profiles.Profile profile)
	{
		return true;
	}

	/// <summary>
	/// Gets all attachments.
	/// </summary>
	/// <param name="includeNested">Include nested attachments.</param>
	public virtual IReadOnlyList<Attachment> GetAllAttachments(bool includeNested = true)
	{
		// Union removes duplicates, so an attachment shared by the document and a task appears
		// once.
		var allAttachments = Attachments.Union(ImplementationTasks.SelectMany(x => x.Attachments)).ToList();
		if (!includeNested)
			return allAttachments;
		
		// Only one level of nesting is added; nested attachments of nested attachments are not
		// included.
		allAttachments.AddRange(allAttachments.SelectMany(x => x.NestedAttachments).ToList());
		return allAttachments;
	}
}

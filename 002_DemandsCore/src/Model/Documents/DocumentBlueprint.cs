namespace Demands.Core.Model.Documents;

/// <summary>
/// Document blueprint.
/// </summary>
public class DocumentBlueprint : Entity
{
	/// <summary>
	/// Title.
	/// </summary>
	public string? Title { get; set; }

	/// <summary>
	/// The document text.
	/// </summary>
	public string? Text { get; set; }

	/// <summary>
	/// Deadline.
	/// </summary>
	public DateTime? Deadline { get; set; }

	/// <summary>
	/// Document type.
	/// </summary>
	public Guid DocumentTypeId { get; set; }

	/// <summary>
	/// Access behavior.
	/// </summary>
	public DocumentAccessBehavior? AccessBehavior { get; set; }

	/// <summary>
	/// Security Classification.
	/// </summary>
	public SecurityClassification SecurityClassification { get; set; }

	/// <summary>
	/// Attachments.
	/// </summary>
	public List<Attachment> Attachments { get; set; }

	/// <summary>
	/// Chief approver.
	/// </summary>
	public DocumentApprover? InnerChiefApprover { get; set; }

	/// <summary>
	/// Inner employee approvers.
	/// </summary>
	public List<DocumentApprover> InnerEmployeeApprovers { get; set; }

	/// <summary>
	/// Outer approvers.
	/// </summary>
	public List<DocumentApprover> OuterApprovers { get; set; }

	/// <summary>
	/// Ratifier.
	/// </summary>
	public DocumentApprover? Ratifier { get; set; }

	/// <summary>
	/// Receivers.
	/// </summary>
	public List<DocumentApprover> Receivers { get; set; }

	/// <summary>
	/// Implementors.
	/// </summary>
	public List<DocumentImplementor> Implementors { get; set; }
	
	/// <summary>
	/// Все доп. свойства.
	/// </summary>
	public Dictionary<string, object?> CustomFields { get; set; }

	/// <summary>
	/// Исходный документ, от которого был получен ответ.
	/// </summary>
	public DocumentInfo? Request { get; set; }

	/// <summary>
	/// Distribution for acquaintance.
	/// </summary>
	public AcquaintanceDistribution AcquaintanceDistribution { get; set; } = new();
	
	/// <summary>
	/// Creates a new instance of the <see cref="DocumentBlueprint"/> class.
	/// </summary>
	public DocumentBlueprint()
	{
		// Attachments, approver, receiver, implementor and custom field collections start empty,
		// so they are never null after construction. Optional single approvers
		// (InnerChiefApprover, Ratifier) and Request stay null until assigned. Unlike Document,
		// Request here is a plain property and not a relation.
		Attachments = new List<Attachment>();
		InnerEmployeeApprovers = new List<DocumentApprover>();
		OuterApprovers = new List<DocumentApprover>();
		Receivers = new List<DocumentApprover>();
		Implementors = new List<DocumentImplementor>();
		CustomFields = new Dictionary<string, object?>();
	}
}

using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Search;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Documents;

/// <summary>
/// Document list item.
/// </summary>
public class DocumentListItem : Entity
{
	/// <summary>
	/// Document number.
	/// </summary>
	public string? Number { get; set; }

	/// <summary>
	/// Create date.
	/// </summary>
	public DateTime CreateDate { get; set; }

	/// <summary>
	/// Title.
	/// </summary>
	public string? Title { get; set; }

	/// <summary>
	/// Deadline.
	/// </summary>
	public DateTime? Deadline { get; set; }

	/// <summary>
	/// Document type.
	/// </summary>
	public DocumentType? Type { get; set; }

	/// <summary>
	/// Document type shortcut.
	/// </summary>
	public string? DocumentTypeHint { get; set; }

	/// <summary>
	/// Author of the document.
	/// </summary>
	public Organization.Employee? Author { get; set; }

	/// <summary>
	/// Security classification.
	/// </summary>
	public SecurityClassification SecurityClassification { get; set; }

	/// <summary>
	/// Document state.
	/// </summary>
	public DocumentState State { get; set; }
	
	/// <summary>
	/// Local document state.
	/// </summary>
	public DocumentState? LocalState { get; set; }
	
	/// <summary>
	/// Acquaintance progress.
	/// </summary>
	public AcquaintanceProgress? AcquaintanceProgress { get; set; }
	
	/// <summary>
	/// Preapprovement progress.
	/// </summary>
	public PreapprovementProgress? PreapprovementProgress { get; set; }
	
	/// <summary>
	/// Implementation progress.
	/// </summary>
	public ImplementationProgress? ImplementationProgress { get; set; }
	
	/// <summary>
	/// Approvement progress.
	/// </summary>
	public EmpowermentProgress? CoordinationProgress { get; set; }

	/// <summary>
	/// Count of unread comments.
	/// </summary>
	public int UnreadDiscussionMessagesCount { get; set; }

	/// <summary>
	/// Count of comments.
	/// </summary>
	public int DiscussionMessagesCount { get; set; }

	/// <summary>
	/// Count of attachment.
	/// </summary>
	public int AttachmentsCount { get; set; }
	
	/// <summary>
	/// Token entries.
	/// </summary>
	public Dictionary<string, IReadOnlyCollection<TokenEntry>> SearchTokenEntries { get; set; } = new();

	/// <summary>
	/// Tasks.
	/// </summary>
	public IReadOnlyCollection<TaskListItem> Tasks { get; set; } = Array.Empty<TaskListItem>();

	/// <summary>
	/// Доп. информация.
	/// </summary>
	public string? Subtitle { get; set; }
	
	/// <summary>
	/// Ключ сортировки.
	/// </summary>
	public long SortOrder { get; set; }
	
	/// <summary>
	/// Информация об отложенном изменении резолюции.
	/// </summary>
	public DeadlinePostponementState? DeadlinePostponement { get; set; }
}

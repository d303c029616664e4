namespace Demands.Core.Model.Documents;

/// <summary>
/// An errand-style task under a document. Document.GetAllAttachments also collects the attachments
/// of these tasks.
/// </summary>
public class ImplementationTask : Entity
{
	/// <summary>
	/// Порядковый номер.
	/// </summary>
	public string? Number { get; set; }
	
	/// <summary>
	/// Краткое наименование.
	/// </summary>
	public string? Title { get; set; }
	
	/// <summary>
	/// Полное описание.
	/// </summary>
	public string? Text { get; set; }
	
	/// <summary>
	/// Срок исполнения.
	/// </summary>
	public DateTime? Deadline { get; set; }
	
	/// <summary>
	/// Вложения.
	/// </summary>
	public List<Attachment> Attachments { get; set; } = new();
}

using Demands.Core.Model.Extensions;

namespace Demands.Core.Model.Discussion;

/// <summary>
/// Сообщение в обсуждении документа Суть, смысл и значение сообщения в обсуждении документа.
/// </summary>
public class DiscussionMessage : Entity, IHaveAttachments
{
	/// <summary>
	/// Текст.
	/// </summary>
	public string? Text { get; set; }

	/// <summary>
	/// Дата и время создания элемента обсуждения.
	/// </summary>
	public DateTime CreateTime { get; set; }

	/// <summary>
	/// Время модификации сообщения в обсуждении.
	/// </summary>
	public DateTime? UpdateTime { get; set; }
	
	/// <summary>
	/// Время удаления.
	/// </summary>
	public DateTime? DeleteTime { get; set; }

	/// <summary>
	/// Профиль создателя элемента обсуждения.
	/// </summary>
	public Profiles.Profile? SenderProfile { get; set; }

	/// <summary>
	/// Получатели.
	/// </summary>
	public List<DiscussionMessageReceiver>? Receivers { get; set; }

	/// <summary>
	/// Прочтения.
	/// </summary>
	public List<DiscussionMessageReadout> Readouts { get; set; }

	/// <summary>
	/// Идентификатор документа.
	/// </summary>
	public Guid DocumentId { get; set; }

	/// <summary>
	/// Приложения.
	/// </summary>
	public List<Attachment> Attachments { get; set; }

	/// <summary>
	/// Цитата.
	/// </summary>
	public DiscussionMessage? Quote { get; set; }

	/// <summary>
	/// Readouts and attachments start empty. Receivers is nullable, so it may be null if set later.
	/// </summary>
	public DiscussionMessage()
	{
		Receivers = new List<DiscussionMessageReceiver>();
		Readouts = new List<DiscussionMessageReadout>();
		Attachments = new List<Attachment>();
	}
	
	/// <inheritdoc/>
	public override string ToString()
	{
		// Throws if SenderProfile or its Employee is null.
		return $"{SenderProfile.Employee!.GetLastNameWithInitials()}: {Text}";
	}
}

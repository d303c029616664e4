namespace Demands.Core.Model.Discussion;

/// <summary>
/// Прочтение сообщения
/// </summary>
public class DiscussionMessageReadout : Entity
{
	/// <summary>
	/// Профиль.
	/// </summary>
	public Profiles.Profile? ReaderProfile { get; set; }

	/// <summary>
	/// Дата прочтения.
	/// </summary>
	public DateTime ReadDate { get; set; }

	/// <summary>
	/// Объект прочтения.
	/// </summary>
	public DiscussionMessage? Message { get; set; }
}

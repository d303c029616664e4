using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Discussion;

/// <summary>
/// Сведения о сообщении обсуждения.
/// </summary>
public class DiscussionMessageInfo : Entity
{
	/// <summary>
	/// Профиль создателя (автора обсуждения).
	/// </summary>
	public Profile? SenderProfile { get; set; }

	/// <summary>
	/// Входящий для данного профиля.
	/// </summary>
	public List<DiscussionMessageReceiver> Receivers { get; set; }

	/// <summary>
	/// Количество вложений.
	/// </summary>
	public int AttachmentsCount { get; set; }

	/// <summary>
	/// Прочитавшие.
	/// </summary>
	public List<Employee> ReadersEmployees { get; set; }

	/// <summary>
	/// Both lists start empty so a freshly built info has no receivers and no readers rather than
	/// nulls.
	/// </summary>
	public DiscussionMessageInfo()
	{
		Receivers = new List<DiscussionMessageReceiver>();
		ReadersEmployees = new List<Employee>();
	}
}

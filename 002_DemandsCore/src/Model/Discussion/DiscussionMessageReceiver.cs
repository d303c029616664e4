/*
 * Builds the receiver entries a discussion message is addressed to: everyone, the sender themself,
 * an org unit or a single employee. Each static factory and public constructor sets Name and Type,
 * plus the linked OrgUnit or Employee where there is one, and ToString returns that Name.
 */
namespace Demands.Core.Model.Discussion;

using Organization;
using Extensions;

/// <summary>
/// Получатели обсуждения документа.
/// </summary>
public class DiscussionMessageReceiver : Entity
{
	/// <summary>
	/// Display names for the two receiver kinds that have no org unit or employee to take a name
	/// from.
	/// </summary>
	private const string CommentReceiverTypeAllName = "Всем";
	private const string CommentReceiverTypeMyself = "Себе";

	/// <summary>
	/// Получтель (группа или пользователь).
	/// </summary>
	public string? Name { get; set; }

	/// <summary>
	/// Тип получателя.
	/// </summary>
	public DiscussionMessageReceiverType Type { get; set; }

	/// <summary>
	/// Группа рассылки.
	/// </summary>
	public OrgUnit? OrgUnit { get; set; }
	
	/// <summary>
	/// Сотрудник.
	/// </summary>
	public Employee? Employee { get; set; }

	public static DiscussionMessageReceiver All()
	{
		return new DiscussionMessageReceiver
		{
			Name = CommentReceiverTypeAllName,
			Type = DiscussionMessageReceiverType.All,
		};
	}

	/// <summary>
	/// The employee is optional, so a Myself receiver may carry no Employee; Name stays the fixed
	/// label either way.
	/// </summary>
	public static DiscussionMessageReceiver Myself(Employee? employee = null)
	{
		return new DiscussionMessageReceiver
		{
			Name = CommentReceiverTypeMyself,
			Type = DiscussionMessageReceiverType.Myself,
			Employee = employee
		};
	}

	public static DiscussionMessageReceiver FromOrgUnit(OrgUnit orgUnit)
	{
		return new DiscussionMessageReceiver(orgUnit);
	}
	
	public static DiscussionMessageReceiver FromEmployee(Employee employee)
	{
		return new DiscussionMessageReceiver(employee);
	}
	
	private DiscussionMessageReceiver()
	{
	}
	
	public DiscussionMessageReceiver(OrgUnit orgUnit)
	{
		Name = orgUnit.Name;
		Type = DiscussionMessageReceiverType.OrgUnit;
		OrgUnit = orgUnit;
	}

	public DiscussionMessageReceiver(Employee employee)
	{
		Name = employee.GetFullName();
		Type = DiscussionMessageReceiverType.Employee;
		Employee = employee;
	}
	
	public override string ToString()
	{
		return Name;
	}
}

// Stand-in for the outside org-structure service (OrgStructure.Model): org items, relation types and relations.
namespace OrgStructure.Model;

/// <summary>
/// Anything a relation can join: a person, an org unit, a staff position, an appointment, a procuration or a group.
/// </summary>
public interface IOrgItem
{
	Guid Id { get; }

	OrgItemType OrgItemType { get; }
}

public enum OrgItemType
{
	Employee,
	OrgUnit,
	StaffPosition,
	Appointment,
	Procuration,
	OrgGroups
}

public class RelationType
{
	/// <summary>
	/// "Сотрудник — доверенность": the employee may see the procuration (same id as the Demands relation type).
	/// </summary>
	public static readonly Guid AccessReceiverProcurationId = Guid.Parse("3FF90FA5-EEDD-4807-93E6-E2180BE10F5D");

	public Guid Id { get; set; }

	public string? Name { get; set; }

	public string? Description { get; set; }
}

public class Relation
{
	public Relation(Guid id, RelationType type, IOrgItem principal, IOrgItem dependent)
	{
		Id = id;
		Type = type;
		Principal = principal;
		Dependent = dependent;
	}

	public Guid Id { get; }

	public RelationType Type { get; }

	public IOrgItem Principal { get; }

	public IOrgItem Dependent { get; }
}

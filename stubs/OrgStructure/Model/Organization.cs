// Stand-in for the outside org-structure service (OrgStructure.Model): the whole organization as the service serves it.
using System.Collections.ObjectModel;
using OrgStructure.Model.OrgGroups;

namespace OrgStructure.Model;

public class Organization
{
	private readonly List<StaffPosition> staffPositions;
	private readonly List<Procuration> procurations;

	internal Organization(
		IEnumerable<Person> people,
		IEnumerable<OrgUnit> orgUnits,
		IEnumerable<StaffPosition> staffPositions,
		IEnumerable<Procuration> procurations,
		IEnumerable<Substitution> substitutions,
		IEnumerable<RelationType> relationTypes,
		IEnumerable<OrgGroup> orgGroups)
	{
		People = new(x => x.Id, people);
		OrgUnits = new(x => x.Id, orgUnits);
		this.staffPositions = staffPositions.ToList();
		this.procurations = procurations.ToList();
		Substitutions = new(x => x.Id, substitutions);
		RelationTypes = new(x => x.Id, relationTypes);
		Relations = new(x => x.Id);
		OrgGroups = new(this, orgGroups);
	}

	public OrgItemCollection<Person> People { get; }

	public OrgItemCollection<OrgUnit> OrgUnits { get; }

	public OrgItemCollection<Substitution> Substitutions { get; }

	public OrgItemCollection<RelationType> RelationTypes { get; }

	/// <summary>
	/// Callers may add relations (of types present in RelationTypes) and remove them.
	/// </summary>
	public OrgItemCollection<Relation> Relations { get; }

	/// <summary>
	/// Callers may add groups; GetComposition resolves a group's components.
	/// </summary>
	public OrgGroupCollection OrgGroups { get; }

	/// <summary>
	/// Null when no person holds an appointment with that id.
	/// </summary>
	public Appointment? FindAppointment(Guid id) =>
		People.SelectMany(x => x.Appointments).FirstOrDefault(x => x.Id == id);

	/// <summary>
	/// A person, unit, staff position, appointment, procuration or group by its id.
	/// </summary>
	internal IOrgItem? FindItem(Guid id) =>
		People.Cast<IOrgItem>()
			.Concat(OrgUnits)
			.Concat(staffPositions)
			.Concat(People.SelectMany(x => x.Appointments))
			.Concat(procurations)
			.Concat(OrgGroups)
			.FirstOrDefault(x => x.Id == id);
}

/// <summary>
/// Items by id: the indexer throws KeyNotFoundException for an unknown id, Add throws for a repeated one.
/// </summary>
public class OrgItemCollection<T> : KeyedCollection<Guid, T>
{
	private readonly Func<T, Guid> key;

	internal OrgItemCollection(Func<T, Guid> key, IEnumerable<T>? items = null)
	{
		this.key = key;
		foreach (var item in items ?? [])
		{
			Add(item);
		}
	}

	protected override Guid GetKeyForItem(T item) => key(item);
}

// Stand-in for the outside org-structure service (OrgStructure.Model.OrgGroups): groups of people, units and appointments.
using OrgStructure.Search;
using Salazki.SearchEngine;

namespace OrgStructure.Model.OrgGroups;

public enum OrgGroupType
{
	Custom,
	Predefined,
	Dynamic
}

public enum OrgGroupComponentType
{
	Employees,
	OrgUnits,
	Appointments
}

public class OrgGroup : IOrgItem
{
	public Guid Id { get; set; }

	public OrgItemType OrgItemType => OrgItemType.OrgGroups;

	public string? Name { get; set; }

	public string? Description { get; set; }

	public OrgGroupType Type { get; set; }

	public bool IsDeleted { get; set; }

	public List<OrgGroupComponentType> AvailableComponentTypes { get; set; } = [];

	public List<OrgGroupComponent> Components { get; set; } = [];
}

/// <summary>
/// Gives members of its Type: those its positive tokens select, less those its negative tokens select.
/// </summary>
public class OrgGroupComponent
{
	public OrgGroupComponentType Type { get; set; }

	public List<OrgGroupToken> Tokens { get; set; } = [];

	/// <summary>
	/// The tokens as a search query: any positive token, and none of the negative ones. Token ids are
	/// the search engine's ids of the items' Guids (<see cref="TokenIds.Of(Guid)"/>).
	/// </summary>
	public Query Query => Query.Build(d =>
	{
		var positive = Tokens.Where(x => !x.IsNegative)
			.Select(x => d[x.Definition].HasTokenWithId(TokenIds.Of(x.Id)))
			.Aggregate((Query?)null, (all, x) => all is null ? x : all | x) ?? !d.Any;
		return Tokens.Where(x => x.IsNegative)
			.Aggregate(positive, (all, x) => all & !d[x.Definition].HasTokenWithId(TokenIds.Of(x.Id)));
	});
}

/// <summary>
/// Selects one org item (Definition "....Id") or every unit under an org unit ("....OrgUnitAndAncestors"),
/// see <see cref="OrgStructureSearchTokens"/>.
/// </summary>
public class OrgGroupToken
{
	public string Definition { get; set; } = "";

	/// <summary>
	/// Id of the person, unit or appointment.
	/// </summary>
	public Guid Id { get; set; }

	public bool IsNegative { get; set; }
}

public class OrgGroupComposition
{
	public Dictionary<Guid, Person> People { get; } = [];

	public Dictionary<Guid, OrgUnit> OrgUnits { get; } = [];

	public Dictionary<Guid, Appointment> Appointments { get; } = [];
}

public class OrgGroupCollection : OrgItemCollection<OrgGroup>
{
	private readonly Organization organization;

	internal OrgGroupCollection(Organization organization, IEnumerable<OrgGroup> groups)
		: base(x => x.Id, groups)
	{
		this.organization = organization;
	}

	/// <summary>
	/// Who the components stand for today; only active appointments count.
	/// </summary>
	public Task<OrgGroupComposition> GetComposition(IEnumerable<OrgGroupComponent> components)
	{
		var composition = new OrgGroupComposition();
		foreach (var component in components)
		{
			var members = component.Tokens.Where(x => !x.IsNegative)
				.SelectMany(Select)
				.SelectMany(x => Project(x, component.Type))
				.ToHashSet();
			members.ExceptWith(component.Tokens.Where(x => x.IsNegative)
				.SelectMany(Select)
				.SelectMany(x => Project(x, component.Type)));

			foreach (var member in members)
			{
				switch (member)
				{
					case Person person:
						composition.People[person.Id] = person;
						break;
					case OrgUnit orgUnit:
						composition.OrgUnits[orgUnit.Id] = orgUnit;
						break;
					case Appointment appointment:
						composition.Appointments[appointment.Id] = appointment;
						break;
				}
			}
		}

		return Task.FromResult(composition);
	}

	private IEnumerable<IOrgItem> Select(OrgGroupToken token)
	{
		var item = organization.FindItem(token.Id);
		if (item is OrgUnit orgUnit && token.Definition.EndsWith(OrgStructureSearchTokens.OrgUnitAndAncestorsSuffix))
		{
			// The unit itself and every live unit beneath it.
			return organization.OrgUnits.Where(x => !x.IsDeleted && (x == orgUnit || x.GetAllParentOrgUnits().Contains(orgUnit)));
		}

		return item is null ? [] : [item];
	}

	private IEnumerable<IOrgItem> Project(IOrgItem item, OrgGroupComponentType type)
	{
		IEnumerable<Appointment> appointments = item switch
		{
			Person person => person.Appointments.Where(x => x.IsActive()),
			Appointment appointment => appointment.IsActive() ? [appointment] : [],
			StaffPosition staffPosition => staffPosition.Appointment is { } held ? [held] : [],
			OrgUnit orgUnit => organization.People.SelectMany(x => x.Appointments)
				.Where(x => x.IsActive() && x.StaffPosition.OrgUnit == orgUnit),
			_ => []
		};

		return type switch
		{
			OrgGroupComponentType.Employees => item is Person ? [item] : appointments.Select(x => (IOrgItem)x.Person),
			OrgGroupComponentType.OrgUnits => item is OrgUnit ? [item] : appointments.Select(x => (IOrgItem)x.StaffPosition.OrgUnit),
			_ => appointments.Cast<IOrgItem>()
		};
	}
}

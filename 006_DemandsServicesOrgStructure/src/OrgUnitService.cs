using Demands.Core.Model.Organization;
using Demands.Services.Exceptions;

namespace Demands.Services.OrgStructure;

/// <summary>
/// Org units of the organization view; the hierarchy (parents, children) is the org structure's.
/// </summary>
public class OrgUnitService(DemandsOrganizationView orgView, global::OrgStructure.Model.Organization organization) : IOrgUnitService
{
	public OrgUnit Get(Guid id) =>
		GetOrNull(id) ?? throw new NotFoundException($"Подразделение {id} не найдено");

	public bool TryGet(Guid id, out OrgUnit orgUnit) => orgView.OrgUnits.TryGetValue(id, out orgUnit!);

	public bool Contains(Guid id) => orgView.OrgUnits.ContainsKey(id);

	public Appointment GetRequiredBoss(Guid orgUnitId) =>
		Get(orgUnitId).BossAppointment ?? throw new NotFoundException($"У подразделения {orgUnitId} нет руководителя");

	public OrgUnit? GetOrNull(Guid id) => orgView.OrgUnits.GetValueOrDefault(id);

	public OrgUnit GetOrganization(string inn, string? kpp = null) =>
		orgView.OrgUnits.Values
			.Where(x => !x.IsDeleted && x.Inn == inn && (kpp == null || x.Kpp == kpp))
			.OrderByDescending(x => x.Level == OrgUnitLevel.Root)
			.FirstOrDefault()
		?? throw new NotFoundException($"Организация с ИНН {inn} не найдена");

	public IReadOnlyCollection<OrgUnit> GetOrganizations() => orgView.Organizations;

	public OrgUnit GetRoot() => orgView.RootOrgUnit;

	public List<OrgUnit> Get(IEnumerable<Guid> orgUnitsIds) => orgUnitsIds.Select(Get).ToList();

	public List<OrgUnit> GetChildren(Guid orgUnitId) =>
		organization.OrgUnits.Where(x => x.Parent?.Id == orgUnitId).Select(x => orgView.OrgUnits[x.Id]).ToList();

	public List<OrgUnit> GetDescendants(Guid orgUnitId)
	{
		var descendants = new List<OrgUnit>();
		for (var level = GetChildren(orgUnitId); level.Count > 0; level = level.SelectMany(x => GetChildren(x.Id)).ToList())
		{
			descendants.AddRange(level);
		}

		return descendants;
	}

	public List<OrgUnit> GetAncestors(Guid orgUnitId)
	{
		var ancestors = new List<OrgUnit>();
		for (var parent = GetParent(orgUnitId); parent != null; parent = GetParent(parent.Id))
		{
			ancestors.Add(parent);
		}

		return ancestors;
	}

	public OrgUnit? GetParent(Guid orgUnitId)
	{
		Get(orgUnitId);
		return organization.OrgUnits[orgUnitId].Parent is { } parent ? orgView.OrgUnits[parent.Id] : null;
	}

	public List<OrgUnit> GetAll() => orgView.OrgUnits.Values.ToList();

	public List<OrgUnit> GetMiddleOrTop() =>
		orgView.OrgUnits.Values
			.Where(x => !x.IsDeleted && x.Level is not (OrgUnitLevel.Root or OrgUnitLevel.Organization))
			.ToList();
}

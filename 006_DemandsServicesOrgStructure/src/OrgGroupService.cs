using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Services.Exceptions;
using Salazki.SearchEngine;
using OsOrganization = OrgStructure.Model.Organization;
using OsOrgGroup = OrgStructure.Model.OrgGroups.OrgGroup;
using OsOrgGroupComponent = OrgStructure.Model.OrgGroups.OrgGroupComponent;
using OsOrgGroupToken = OrgStructure.Model.OrgGroups.OrgGroupToken;

namespace Demands.Services.OrgStructure;

/// <summary>
/// Org groups of the organization view. A created or edited group is written to the org structure,
/// which resolves its composition again.
/// </summary>
public class OrgGroupService(DemandsOrganizationView orgView, OsOrganization organization) : IOrgGroupService
{
	/// <summary>
	/// Null when there is no such group.
	/// </summary>
	public OrgGroup? Get(Guid id) => orgView.OrgGroups.GetValueOrDefault(id);

	public bool Exists(Guid id) => orgView.OrgGroups.ContainsKey(id);

	public OrgGroupComposition GetComposition(OrgGroup orgGroup) => GetComposition(orgGroup.Id);

	public OrgGroupComposition GetComposition(Guid orgGroupId) =>
		orgView.CompositionByOrgGroupId.GetValueOrDefault(orgGroupId) ?? throw new NotFoundException($"Группа {orgGroupId} не найдена");

	/// <summary>
	/// True when an appointment, unit or employee the group stands for is among the holders.
	/// </summary>
	public bool CheckGroupHasAnyHolder(OrgGroup orgGroup, IEnumerable<Guid> holderIds) =>
		GetComposition(orgGroup).HoldersIds.Overlaps(holderIds);

	/// <summary>
	/// A document bearing a restrictive mark (a security classification) may be downloaded as it is by
	/// an employee with a security clearance.
	/// </summary>
	public bool CanDownloadRestrictiveDocument(Document document, Employee employee) =>
		document.SecurityClassification != SecurityClassification.None
		&& employee.SecurityClearance != SecurityClearance.Unknown;

	public Task Create(OrgGroup orgGroup) => Save(orgGroup);

	public Task Edit(OrgGroup orgGroup) => Save(orgGroup);

	private Task Save(OrgGroup orgGroup) => orgView.SafeUpdate(async () =>
	{
		var ids = organization.People.Select(x => x.Id)
			.Concat(organization.People.SelectMany(x => x.Appointments).Select(x => x.Id))
			.Concat(organization.OrgUnits.Select(x => x.Id))
			.ToDictionary(TokenIds.Of);
		var osOrgGroup = new OsOrgGroup
		{
			Id = orgGroup.Id,
			Name = orgGroup.Name,
			Description = orgGroup.Description,
			IsDeleted = orgGroup.IsDeleted,
			Type = Enum.Parse<global::OrgStructure.Model.OrgGroups.OrgGroupType>(orgGroup.Type.ToString()),
			AvailableComponentTypes = orgGroup.AvailableComponentTypes
				.Select(x => Enum.Parse<global::OrgStructure.Model.OrgGroups.OrgGroupComponentType>(x.ToString())).ToList(),
			Components = orgGroup.Components.Select(x => new OsOrgGroupComponent
			{
				Type = Enum.Parse<global::OrgStructure.Model.OrgGroups.OrgGroupComponentType>(x.Type.ToString()),
				Tokens = x.Tokens.Where(t => ids.ContainsKey(t.Id))
					.Select(t => new OsOrgGroupToken { Definition = t.Definition.Name, Id = ids[t.Id], IsNegative = t.IsNegative })
					.ToList()
			}).ToList()
		};
		organization.OrgGroups.Remove(orgGroup.Id);
		organization.OrgGroups.Add(osOrgGroup);

		var composition = await organization.OrgGroups.GetComposition(osOrgGroup.Components);
		orgView.OrgGroups[orgGroup.Id] = orgGroup;
		orgView.CompositionByOrgGroupId[orgGroup.Id] = new OrgGroupComposition
		{
			Employees = composition.People.Keys.Select(x => orgView.Employees[x]).ToHashSet(),
			OrgUnits = composition.OrgUnits.Keys.Select(x => orgView.OrgUnits[x]).ToHashSet(),
			Appointments = composition.Appointments.Keys.Select(x => orgView.Appointments[x]).ToHashSet(),
			HoldersIds = composition.People.Keys.Union(composition.OrgUnits.Keys).Union(composition.Appointments.Keys).ToHashSet()
		};
	});
}

/*
 * Serves the org structure editor: the root tree, child nodes of a given item, details for
 * persons, units and staff positions, a favorites list, and an organization stamp.
 */
using Demands.Application.View.DTO;
using Demands.Services.OrgStructure.OrgStructureEditor.DTO;

namespace Demands.Services.OrgStructure.OrgStructureEditor;

public interface IOrgStructureViewService
{
	TreeItemViewDTO GetOrgTree();
	List<TreeItemViewDTO> GetChildren(TreeItemViewDTO item);

	DetailsViewDTO GetPersonDetails(Guid personId);

	/// <summary>
	/// Finds a person from a staff position ID instead of a person ID.
	/// </summary>
	DetailsViewDTO GetPersonDetailsByStaffPosition(Guid staffPositionId);

	DetailsViewDTO GetOrgUnitDetails(Guid orgUnitId);
	DetailsViewDTO GetStaffPositionDetails(Guid staffPositionId);

	List<ListItemViewDTO> GetFavorites();
	/// <summary>
	/// Adding and removing favorites are asynchronous, while reading them is synchronous.
	/// </summary>
	Task AddToFavorites(OrgItemViewDTO orgItem);
	Task RemoveFromFavorites(OrgItemViewDTO orgItem);


	OrganizationStampViewDTO GetOrganizationStamp();
}

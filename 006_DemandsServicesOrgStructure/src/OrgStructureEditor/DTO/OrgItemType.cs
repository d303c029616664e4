/*
 * Kinds of organization item: person, organizational unit and staff position.
 */
namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO;

public enum OrgItemType
{
	Person,
	OrgUnit,
	StaffPosition
}

/*
 * Names the modes for expanding a tree node, covering org units, staff positions, persons and
 * unassigned staff.
 */
namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO;

public enum TreeExpandBehavior
{
	RootOrgUnitStructure,
	OrgUnitStructure,
	StaffPositionFunctionalSubordination,
	StaffPositionSubordination,
	PersonStaffPositions,
	PersonMainStaffPositionSubordination,
	UnassignedOrgUnitStaff
}

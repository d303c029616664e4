/*
 * A tree node holding plates, the org item it shows, how it expands, counts of org-unit and
 * staff-position children, and nested child nodes.
 */
using System;
using System.Collections.Generic;

namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO
{
	public class TreeItemViewDTO
    {
        public Guid Id { get; set; }
        public List<PlateViewDTO> PlateRow { get; set; }
        public OrgItemViewDTO OrgItem { get; set; }
        public TreeExpandBehavior ExpandBehavior { get; set; }
        public int OrgUnitChildrenCount { get; set; }
        public int StaffPositionChildrenCount { get; set; }

        public List<TreeItemViewDTO> Children { get; set; }

        public TreeItemViewDTO()
        {
            // Each node gets a fresh random Id, separate from OrgItem.Id, and starts with empty
            // plate and child lists.
            Id = Guid.NewGuid();
            PlateRow = new List<PlateViewDTO>();
            Children = new List<TreeItemViewDTO>();
        }

    }
}

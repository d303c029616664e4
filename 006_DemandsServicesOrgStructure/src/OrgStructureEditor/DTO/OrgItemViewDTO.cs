/*
 * Identifies an org item by its id and its item type.
 */
using System;

namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO
{
	public class OrgItemViewDTO
    {
        public Guid Id { get; set; }
        public OrgItemType Type { get; set; }
    }
}

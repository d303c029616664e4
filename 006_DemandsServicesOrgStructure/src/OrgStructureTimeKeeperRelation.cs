/*
 * A relation between a principal and a dependent org item, with an optional priority that stays
 * null when unset.
 */
using Demands.Core.Model;
using OrgStructure.Model;
using System;

namespace Demands.Services.OrgStructure
{
	public class OrgStructureTimeKeeperRelation : Relation
	{
		public int? Priority { get; set; }

		public OrgStructureTimeKeeperRelation(Guid id, RelationType type, IOrgItem principal, IOrgItem dependent) : base(id, type, principal, dependent)
		{
		}
	}
}

/*
 * A relation between two org items, built by the base Relation constructor, with two settable
 * flags named for document signing and outgoing-document work.
 */
using Demands.Core.Model;
using OrgStructure.Model;
using System;

namespace Demands.Services.OrgStructure
{
	public class OrgStructureCoordinatorRelation : Relation
	{
		public bool AllowSignDocument { get; set; }
		public bool AllowWorkWithOutgoingDocument { get; set; }

		public OrgStructureCoordinatorRelation(Guid id, RelationType type, IOrgItem subject, IOrgItem @object)
			: base(id, type, subject, @object)
		{
		}
	}
}

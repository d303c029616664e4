/*
 * A typed relation between two entities, identified by principle and dependent ids.
 */
using System;

namespace Demands.Core.Model.Organization
{
    public interface IOrgRelation
    {
        Guid Id { get; }

        OrgRelationType Type { get; }

        Guid PrincipleId { get; }

        Guid DependentId { get; }
    }
}

/*
 * Supplies relation type ids in three sets: all of them, the editable ones, and those editable for
 * one org unit.
 */
using Demands.Core.Model.Organization;

namespace Demands.Services;

public interface IOrgRelationTypeProvider
{
    IReadOnlyCollection<Guid> GetAll();
    IReadOnlyCollection<Guid> GetEditable();
    IReadOnlyCollection<Guid> GetEditableFor(OrgUnit orgUnit);
}

/*
 * Per-profile context: the demand viewing scope, granted permissions, and editable org relation
 * type ids.
 */
using Demands.Core.Model.Profiles;

namespace Demands.Services.Profiles;

public interface IProfileContext
{
    IPermissionsScope ViewDemandScope { get; }
    IReadOnlyCollection<ProfilePermission> Permissions { get; }
    IReadOnlyCollection<Guid> EditableOrgRelationTypesIds { get; }
}

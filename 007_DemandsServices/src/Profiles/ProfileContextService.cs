using System.Collections;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;

namespace Demands.Services.Profiles;

/// <summary>
/// Builds a profile's permissions from the org structure each time it is asked, so a changed org
/// structure is seen at once.
/// </summary>
public class ProfileContextService(IAppointmentService appointmentService, IOrgRelationService orgRelationService) : IProfileContextService
{
    /// <summary>
    /// The document permissions (0 to 31), held by every enabled profile.
    /// </summary>
    private static readonly ProfilePermission[] DocumentPermissions = Enum.GetValues<ProfilePermission>()
        .Where(x => (int)x < (int)ProfilePermission.EditAssistants)
        .Distinct()
        .ToArray();

    /// <summary>
    /// The permission that lets a profile edit the relations of each editable relation type.
    /// </summary>
    private static readonly Dictionary<Guid, ProfilePermission> RelationTypePermissions = new()
    {
        [OrgRelationType.RepresentativeEmployeeAndOrgUnitId] = ProfilePermission.EditRepresentatives,
        [OrgRelationType.RoleEditorEmployeeAndOrgUnitId] = ProfilePermission.EditOrgUnitRoleEditors,
        [OrgRelationType.CoordinatorEmployeeAndOrgUnitId] = ProfilePermission.EditCoordinators
    };

    public IProfileContext GetProfileContext(Profile profile)
    {
        var appointment = profile.Appointment;
        var permissions = new HashSet<ProfilePermission>();
        if (profile.IsEnabled)
        {
            permissions.UnionWith(DocumentPermissions);

            // The head of a unit, and the role editor in his own unit, keep the lists of the
            // people under them; an assistant works on the documents only.
            var headedOrgUnits = appointmentService.GetOrgUnitSubordinates(appointment.Id);
            var keepsLists = headedOrgUnits.Any() || (appointment.OrgUnit != null && orgRelationService.IsRoleEditor(appointment));
            if (keepsLists && profile.Type != ProfileType.Assistant)
            {
                permissions.UnionWith([
                    ProfilePermission.EditAssistants,
                    ProfilePermission.EditRepresentatives,
                    ProfilePermission.EditSubstitutions,
                    ProfilePermission.EditOrgUnitRoleEditors,
                    ProfilePermission.EditCoordinators
                ]);
            }

            if (profile.Type != ProfileType.Assistant && appointmentService.IsTopManager(appointment))
            {
                permissions.Add(ProfilePermission.EditRolesInAllOrgUnits);
            }
        }

        return new ProfileContext
        {
            ViewDemandScope = new PermissionsScope(GetViewDemandScope(appointment)),
            Permissions = permissions,
            EditableOrgRelationTypesIds = OrgRelationType.EditableRelationTypesIds
                .Where(x => permissions.Contains(RelationTypePermissions[x]))
                .ToList()
        };
    }

    /// <summary>
    /// The holders whose documents the profile sees: its appointment and employee; for the head of
    /// units, the units he heads (with their access holders) and the appointments and employees in
    /// them.
    /// </summary>
    private IEnumerable<Guid> GetViewDemandScope(Appointment appointment)
    {
        yield return appointment.Id;
        yield return appointment.Employee.Id;

        foreach (var orgUnit in appointmentService.GetOrgUnitSubordinates(appointment.Id))
        {
            yield return orgUnit.Id;
            yield return orgUnit.GetAccessHolderId();
        }

        foreach (var subordinate in appointmentService.GetSubordinates(appointment.Id))
        {
            yield return subordinate.Id;
            yield return subordinate.Employee.Id;
        }
    }

    private sealed class ProfileContext : IProfileContext
    {
        public required IPermissionsScope ViewDemandScope { get; init; }
        public required IReadOnlyCollection<ProfilePermission> Permissions { get; init; }
        public required IReadOnlyCollection<Guid> EditableOrgRelationTypesIds { get; init; }
    }

    private sealed class PermissionsScope(IEnumerable<Guid> ids) : IPermissionsScope
    {
        private readonly HashSet<Guid> _ids = ids.ToHashSet();

        public int Count => _ids.Count;

        public bool Contains(Guid id) => _ids.Contains(id);

        public IEnumerator<Guid> GetEnumerator() => _ids.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

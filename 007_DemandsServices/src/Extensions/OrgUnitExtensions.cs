/*
 * Lets callers walk the org-unit tree and read an org unit's appointments straight from the
 * OrgUnit. It does this by resolving the unit and appointment services through Core.Service and
 * passing the unit's Id to them. The combined helpers put the unit itself after its descendants,
 * but before its ancestors.
 */
using Demands.Core.Model.Organization;

namespace Demands.Services.Extensions;

public static class OrgUnitExtensions
{
    /// <summary>
    /// Resolved through GetInstance on every read, not stored in a field.
    /// </summary>
    private static IOrgUnitService OrgUnitService => Core.Service<IOrgUnitService>.GetInstance();
    private static IAppointmentService AppointmentService => Core.Service<IAppointmentService>.GetInstance();

    public static List<OrgUnit> GetChildren(this OrgUnit self)
    {
        return OrgUnitService.GetChildren(self.Id);
    }

    public static List<OrgUnit> GetDescendants(this OrgUnit self)
    {
        return OrgUnitService.GetDescendants(self.Id);
    }

    public static List<OrgUnit> GetOrgUnitAndDescendants(this OrgUnit self)
    {
        // ToList builds a new list, so adding self leaves the service's list unchanged. Self ends
        // up last.
        var orgUnits = OrgUnitService.GetDescendants(self.Id).ToList();
        orgUnits.Add(self);
        return orgUnits;
    }

    public static List<OrgUnit> GetAncestors(this OrgUnit self)
    {
        return OrgUnitService.GetAncestors(self.Id);
    }

    public static OrgUnit? GetParent(this OrgUnit self)
    {
        return OrgUnitService.GetParent(self.Id);
    }

    public static List<OrgUnit> GetOrgUnitAndAncestors(this OrgUnit self)
    {
        // Self comes first, followed by the ancestors in the order the service returns them.
        var orgUnits = new List<OrgUnit> { self };
        orgUnits.AddRange(OrgUnitService.GetAncestors(self.Id));

        return orgUnits;
    }

    public static List<Appointment> GetAllAppointments(this OrgUnit self)
    {
        return AppointmentService.GetAllByOrgUnit(self.Id).ToList();
    }

    public static List<Appointment> GetAppointments(this OrgUnit self)
    {
        return AppointmentService.GetByOrgUnit(self.Id).ToList();
    }

    public static List<Appointment> GetBossDeputies(this OrgUnit self)
    {
        return AppointmentService.GetBossDeputies(self.Id).ToList();
    }

    public static List<Appointment> GetManagers(this OrgUnit self)
    {
        return AppointmentService.GetManagers(self.Id).ToList();
    }
}

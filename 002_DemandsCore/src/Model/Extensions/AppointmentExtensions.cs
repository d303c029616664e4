/*
 * Classifies an appointment by its place in the org structure. Boss checks compare it with the
 * boss appointment of its unit, level checks read the unit's OrgUnitLevel, and deputy checks
 * search the post name text. Most checks use OperationOrgUnit, while IsHiLevelBoss and the deputy
 * checks read OrgUnit.
 */
using Demands.Core.Model.Organization;
using System;

namespace Demands.Core.Model.Extensions;

public static class AppointmentExtensions
{
    /// <summary>
    /// Compares against the boss of OrgUnit rather than OperationOrgUnit, as IsBoss does, so the
    /// two results can differ when those units differ.
    /// </summary>
    public static bool IsHiLevelBoss(this Appointment self) => self == self.OrgUnit.BossAppointment;

    public static bool IsBoss(this Appointment self) => self == self.OperationOrgUnit.BossAppointment;

    /// <summary>
    /// Looks only at whether this appointment, as found in its employee's appointment list, is
    /// inactive.
    /// </summary>
    public static bool WasBoss(this Appointment self) => !self.Employee.Appointments.Find(x => x == self).IsActive;

    public static bool IsBossOf(this Appointment self, Guid orgUnitId) =>
        self == self.OperationOrgUnit.BossAppointment && self.OperationOrgUnit.Id == orgUnitId;

    public static bool IsBossOf(this Appointment self, string orgUnitType) =>
        self == self.OperationOrgUnit.BossAppointment && self.OperationOrgUnit.Type == orgUnitType;

    public static bool IsBottomBoss(this Appointment self) =>
        self.IsBoss() && self.OperationOrgUnit.Level == OrgUnitLevel.Bottom;

    public static bool IsMiddleBoss(this Appointment self) =>
        self.IsBoss() && self.OperationOrgUnit.Level == OrgUnitLevel.Middle;

    public static bool WasMiddleBoss(this Appointment self) =>
        self.WasBoss() && self.OperationOrgUnit.Level == OrgUnitLevel.Middle;

    public static bool IsMiddleOrHiBoss(this Appointment self) =>
        self.IsBoss() && self.OperationOrgUnit.Level != OrgUnitLevel.Bottom;

    public static bool IsInTopLevelOrgUnit(this Appointment self) =>
        self.OperationOrgUnit.Level == OrgUnitLevel.Top;

    public static bool IsMiddleOrgUnitBossDeputy(this Appointment self) =>
        self.OrgUnit.Level == OrgUnitLevel.Middle && self.PostName.Contains("заместитель", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// The appointment's own unit must be middle level. A boss, or a deputy by post name, then
    /// passes only if the operation unit id equals orgUnitId; every other case returns false.
    /// </summary>
    public static bool IsMiddleOrgUnitBossDeputy(this Appointment self, Guid orgUnitId)
    {
        if (self.OrgUnit.Level == OrgUnitLevel.Middle)
        {
            if (self.IsBoss() || self.IsMiddleOrgUnitBossDeputy())
                return self.OperationOrgUnit.Id == orgUnitId;
        }

        return false;
    }

    public static bool IsTopOrgUnitBossDeputy(this Appointment self) =>
        self.OrgUnit.Level == OrgUnitLevel.Top &&
        self.PostName.Contains("заместитель начальника управления", StringComparison.OrdinalIgnoreCase);

    public static bool IsConstructionDepartmentBoss(this Appointment self) =>
        self.IsMiddleBoss() &&
        self.PostName.StartsWith("начальник конструкторского отдела", StringComparison.OrdinalIgnoreCase);
}

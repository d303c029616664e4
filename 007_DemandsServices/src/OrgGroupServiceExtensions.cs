/*
 * Extension helpers over IOrgGroupService that look up a well-known or given org group and read
 * its composition, either to test whether an employee is among its holders or to return its
 * appointments.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.WellKnown;

namespace Demands.Services
{
  public static class OrgGroupServiceExtensions
  {
    public static bool IsFacsimileCollector(this IOrgGroupService self, Employee employee)
    {
      // Unlike GetSubstitutionResponsibles, the looked-up group is not checked for null here.
      var orgGroup = self.Get(OrgGroups.FacsimileCollectorsId)!;
      var composition = self.GetComposition(orgGroup);
      return composition.HoldersIds.Contains(employee.Id);
    }

    public static IReadOnlySet<Appointment> GetSubstitutionResponsibles(this IOrgGroupService self)
    {
      var orgGroup = self.Get(OrgGroups.SubstitutionResponsiblesId);
      // A missing group yields an empty set rather than an error, so callers can enumerate the
      // result without checks.
      if (orgGroup is null)
        return new HashSet<Appointment>();
      var composition = self.GetComposition(orgGroup);
      return composition.Appointments;
    }

    public static IReadOnlySet<Appointment> GetAppointments(this IOrgGroupService self, Guid orgGroupId)
    {
      // Uses the id-based GetComposition overload, so the group itself is not fetched first.
      var composition = self.GetComposition(orgGroupId);
      return composition.Appointments;
    }
  }
}

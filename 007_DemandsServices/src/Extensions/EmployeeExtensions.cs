/*
 * Finds an employee's active appointment within the org units that GetOrgUnitAndDescendants
 * returns for a non-deleted org unit, preferring a main appointment. It also maps names to a
 * three-line watermark.
 */
using Demands.Core.Model.Organization;
using Demands.Services.Templates;
using System.Linq;

namespace Demands.Services.Extensions;

public static class EmployeeExtensions
{
  public static Appointment GetAppointmentInOrgUnit(this Employee self, OrgUnit orgUnit)
  {
    if (orgUnit.IsDeleted)
      return null;

    var orgUnitAndAncestors = orgUnit.GetOrgUnitAndDescendants();
    // MaxBy ranks true above false, so a main appointment wins, and an empty match gives null.
    return self.Appointments
               .Where(x => x.IsActive)
               .Where(x => orgUnitAndAncestors.Contains(x.OperationOrgUnit))
               .MaxBy(x => x.IsMain);
  }

  public static WatermarkText ToWatermarkText(this Employee self) =>
    new WatermarkText() { FirstLine = self.LastName, SecondLine = self.FirstName, ThirdLine = self.MiddleName };
}

/*
 * Reports whether a distribution lists at least one org unit or at least one appointment.
 */
using Demands.Core.Model.Documents;
using System.Linq;

namespace Demands.Core.Model.Extensions;

public static class AcquaintanceDistributionExtensions
{
    public static bool Any(this AcquaintanceDistribution self) =>
        self.OrgUnits.Any() ||
        self.Appointments.Any();
}

/*
 * Orders implementation slots by a weight taken from their state, ascending, and breaks ties by
 * the owner employee's last name.
 */
using System.Collections.Generic;
using Demands.Core.Model.Signatures;

namespace Demands.Services
{
  public class ImplementationSlotComparer : IComparer<ImplementationSlot>
  {
    public static readonly ImplementationSlotComparer Instance = new ImplementationSlotComparer();

    public int Compare(ImplementationSlot x, ImplementationSlot y)
    {
      var xWeight = GetWeight(x);
      var yWeight = GetWeight(y);

      // Example: an Implemented slot (weight 0) sorts before a Coordination slot (weight 2),
      // whatever the surnames.
      if (xWeight != yWeight)
        return xWeight.CompareTo(yWeight);

      // If x has no owner, employee or last name, this line throws.
      return x.Owner.Employee.LastName.CompareTo(
        y.Owner.Employee.LastName);
    }

    private int GetWeight(ImplementationSlot slot)
    {
      // States not listed get weight 3, the same as AdditionalCoordination.
      return slot.ImplementationState switch
      {
        ImplementationState.AdditionalCoordination => 3,
        ImplementationState.Coordination => 2,
        ImplementationState.PendingAssignment => 1,
        ImplementationState.Implemented => 0,
        ImplementationState.Skipped => 0,
        _ => 3
      };
    }
  }
}

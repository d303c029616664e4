/*
 * Builds a command delegation from an empowerment slot only when the receiver exists, counts the
 * slot owner among its holders, and the slot lists TCommand among its delegated command types;
 * otherwise null.
 */
using Demands.Core.Model;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using System.Linq;

namespace Demands.Services.Extensions;

public static class EmpowermentSlotExtensions
{
  public static DocumentCommandDelegation CreateDelegationIfPossible<TCommand>(this EmpowermentSlot self, Profile receiverProfile)
  {
    if (receiverProfile is null)
      return null;

    if (!receiverProfile.GetHolders().Contains(self.Owner.Id))
      return null;

    if (!self.DelegatedCommandsTypes.Contains(typeof(TCommand)))
      return null;

    var res = new DocumentCommandDelegation
    {
      EmpowermentSlotId = self.Id,
      GrantTime = self.StartDate.Value,
      Granter = self.Sender,
      ReceiverProfile = receiverProfile
    };
    return res;
  }
}

/*
 * Tests whether an implementation delegation's signer is in a set of ids, checking whichever
 * target it is assigned to: appointment, org unit or org group.
 */
using Demands.Core;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Signatures;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Services.Extensions;

public static class ImplementationDelegationExtensions
{
  private static IOrgGroupService OrgGroupService => Service<IOrgGroupService>.GetInstance();

  public static bool HasAnySigner(this ImplementationDelegation self, IReadOnlySet<Guid> signers)
  {
    if (self.IsAssignedToAppointment() && signers.Contains(self.Signer.Id))
      return true;
    if (self.IsAssignedToOrgUnit() && signers.Contains(self.SignerOrgUnit.Id))
      return true;
    // Group membership is not a simple id match, so the org group service decides whether any
    // group holder is in the set.
    return self.IsAssignedToOrgGroup() && OrgGroupService.CheckGroupHasAnyHolder(self.SignerOrgGroup, signers);
  }
}

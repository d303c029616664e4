/*
 * Picks who decides on a deadline postponement: a delegation's granter if present, otherwise, for
 * the underlying slot, its verifier, then the first controller of its task, then the document
 * author.
 */
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Signatures;
using System.Linq;

namespace Demands.Services.Extensions;

public static class ImplementationTaskExtensions
{
  public static Core.Model.Organization.Appointment GetDeadlinePostponementDecisionMaker(this IImplementationTask self)
  {
    var delegation = self as ImplementationDelegation;
    if (delegation?.GetGranter() is { } granter)
      return granter;

    var slot = delegation?.Slot ?? (ImplementationSlot)self;

    var owner = slot.GetVerificationSlot()?.Owner
      ?? slot.Document.ImplementationControl.FirstOrDefault(x => x.ImplementationTask == slot.Task)?.Owner
      ?? slot.Document.AuthorProfile.Appointment;

    return owner;
  }
}

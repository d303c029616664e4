/*
 * Projects an implementation slot into a DocumentImplementor, returning null for a null slot.
 */
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Signatures;
using System.Linq;

namespace Demands.Services.Extensions;

public static class ImplementationSlotExtensions
{
  public static DocumentImplementor ToDocumentImplementor(this ImplementationSlot slot)
  {
    if (slot is null)
      return null;
    var res = new DocumentImplementor
    {
      Id = slot.Id,
      Appointment = slot.Owner.OrActiveIfPossible(),
      Purpose = slot.Purpose,
      Deadline = slot.Deadline,
      Task = slot.Task,
      Controllers = slot.Document.ImplementationControl
        .Where(x => x.ImplementationTask == slot.Task)
        .Where(x => x.Source == ImplementationControlSource.Manual)
        .Select(x => x.Owner).ToList(),
      Verifier = slot.Document.Verification.FirstOrDefault(x => x.ImplementationSlot == slot)?.Owner,
      VerifierResponsible = slot.Document.Verification.FirstOrDefault(x => x.ImplementationSlot == slot)
        ?.Delegations.FirstOrDefault()?.Signer
    };
    return res;
  }
}

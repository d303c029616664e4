/*
 * Extensions that read and reset an acquaintance slot: its members are its owner and sender, and
 * its listeners are its sender plus everyone tied to its parent slot. Reset returns the slot to
 * NotStarted and clears its signature.
 */
using Demands.Core.Model.Signatures;
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Extensions;

public static class AcquaintanceSlotExtensions
{
    public static bool HasMember(this AcquaintanceSlot self, Appointment appointment) =>
        self.GetMembers().Contains(appointment);

    public static List<Appointment> GetMembers(this AcquaintanceSlot self) =>
        new() { self.Owner, self.Sender };

    public static void Reset(this AcquaintanceSlot slot)
    {
        slot.AcquaintanceState = AcquaintanceState.NotStarted;
        slot.Signature = null;
    }

    public static List<Appointment> GetListeners(this AcquaintanceSlot self)
    {
        List<Appointment> listeners = [self.Sender];

        if (self.ParentSlot is null)
            return listeners;

        var slot = self.ParentSlot;
        listeners.AddRange(slot.GetMembers());

        var acquaintances = slot.GetAcquaintance();
        listeners.AddRange(acquaintances.Select(x => x.Sender));
        listeners.AddRange(acquaintances.Select(x => x.Owner));

        var implementation = slot.GetImplementation();

        if (implementation is not null)
            listeners.AddRange(implementation.GetMembers());

        // Distinct drops repeats, because the same appointment can be reached as a member, as an
        // acquaintance party and as an implementation member.
        return [.. listeners.Distinct()];
    }
}

/*
 * Treats a slot's Owner and Sender appointments as its members. HasMember searches that two-item
 * list with Contains, so a match depends on how Appointment defines equality.
 */
using System.Collections.Generic;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Extensions;

public static class EmpowermentSlotExtensions
{
    public static bool HasMember(this EmpowermentSlot self, Appointment appointment)
    {
        return self.GetMembers().Contains(appointment);
    }

    public static List<Appointment> GetMembers(this EmpowermentSlot self)
    {
        return new List<Appointment> { self.Owner, self.Sender };
    }
}

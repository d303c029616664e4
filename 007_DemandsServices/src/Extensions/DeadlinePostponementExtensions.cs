/*
 * Treats a deadline postponement's decision maker and its initiator's appointment as its members,
 * both for membership checks and for listing.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Extensions;

public static class DeadlinePostponementExtensions
{
    public static bool HasMember(this DeadlinePostponement self, Appointment appointment)
    {
        return self.DecisionMaker == appointment || self.Initiator.Appointment == appointment;
    }

    public static List<Appointment> GetMembers(this DeadlinePostponement self)
    {
        // The initiator's appointment comes first. If both members are the same appointment, it
        // appears twice.
        return [self.Initiator.Appointment, self.DecisionMaker];
    }
}

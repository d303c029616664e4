/*
 * Reasons for a signature delegation: delegation, coordination or escalation.
 */
namespace Demands.Core.Model
{
    public enum SignDelegationReason
    {
        Delegation,
        Coordination,
        Escalation
    }
}

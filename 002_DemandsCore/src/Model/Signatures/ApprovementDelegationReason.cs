namespace Demands.Core.Model.Signatures;

/// <summary>
/// Values are explicit, and ManualDelegation is 0 and the default.
/// </summary>
public enum ApprovementDelegationReason
{
    ManualDelegation = 0,
    Coordination = 1,
    ManualEscalation = 2,
    Other = 3,

    // Aliases: names other parts use for the members above (same values).
    Regular = ManualDelegation, // fallback in the RevokeSign note when no delegation is found: the default
    Delegation = Other, // read by the GiveBackSign note; DelegateSign sets Other
    Delegate = Other, // read by the RevokeSign note; DelegateSign sets Other
    EscalateApprovement = ManualEscalation, // set and read by EscalateSign
    Escalation = ManualEscalation, // read by GiveBackSign/RevokeSign notes: what EscalateSign sets
    DocumentReview = Coordination, // read by DocumentAccessTrigger: the coordination delegation StartApprovement sets
    Registration = Coordination // read by RevokeSign: the system-made delegation a granter cannot revoke
}

namespace Demands.Core.Model.Signatures;

/// <summary>
/// Values are explicit, and ManualDelegation is 0 and the default.
/// </summary>
public enum ApprovementDelegationReason
{
    ManualDelegation = 0,
    Coordination = 1,
    ManualEscalation = 2,
    Other = 3
}

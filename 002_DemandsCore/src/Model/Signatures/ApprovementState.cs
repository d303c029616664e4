namespace Demands.Core.Model.Signatures;

/// <summary>
/// NotStarted is 0, so an unset state reads as NotStarted.
/// </summary>
public enum ApprovementState
{
    NotStarted,
    Started,
    Approved,
    Refused,
    Rejected,

    // Aliases: names other parts use for the members above (same values).
    Initial = NotStarted, // read by EditApprovement: a slot not yet started
    Empty = NotStarted, // read by DiffSnapshotGenerator
    OnApprovement = Started, // set by StartApprovement, read by it to continue
    Current = Started, // read by EditApprovement: the slot on approval now
    Revised = Started, // set by RevertAccept/RevertRefuse/RevertReject: the slot is signed again
    Approving = Started, // read by the Revoke push trigger
    Waiting = Started, // read by the Revoke push trigger
    Signed = Approved, // read by Reject for the ratifier
    NotApproved = Refused, // read by RevertRefuseToApprove
    Refusal = Refused // read by StartImplementation
}

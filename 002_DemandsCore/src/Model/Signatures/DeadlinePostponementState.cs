namespace Demands.Core.Model.Signatures;

/// <summary>
/// Proposed is 0, so an unset state reads as Proposed.
/// </summary>
public enum DeadlinePostponementState
{
    Proposed = 0,

    Accepted = 1,

    Rejected = 2,

    Cancelled = 3,

    // Aliases: names other parts use for the members above (same values).
    Approved = Accepted // read by GetDetails: the accepted postponement
}

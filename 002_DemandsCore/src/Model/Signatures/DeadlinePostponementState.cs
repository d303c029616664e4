namespace Demands.Core.Model.Signatures;

/// <summary>
/// Proposed is 0, so an unset state reads as Proposed.
/// </summary>
public enum DeadlinePostponementState
{
    Proposed = 0,

    Accepted = 1,

    Rejected = 2,

    Cancelled = 3
}

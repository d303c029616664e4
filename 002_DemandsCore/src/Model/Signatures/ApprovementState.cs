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
    Rejected
}

namespace Demands.Core.Model.Signatures;

/// <summary>
/// Started is 0 and NotStarted is 2, so an unset state reads as Started.
/// </summary>
public enum AcquaintanceState
{
    Started = 0,

    Acquainted = 1,

    NotStarted = 2,

    // Aliases: names other parts use for the members above (same values).
    Pending = Started, // set by StartAcquaintance
    Done = Acquainted, // read by DiffSnapshotGenerator: the acquaintance is done
    Signed = Acquainted // read by SignatureSlotListViewService
}

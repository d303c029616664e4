namespace Demands.Core.Model.Signatures;

/// <summary>
/// There is no not-started member. AcquaintanceDetail uses a null progress for that case.
/// </summary>
public enum AcquaintanceProgress
{
    Started,
    AllFinished,

    // Aliases: names other parts use for the members above (same values).
    Acquainting = Started, // returned by ApprovementSlotExtensions
    InProgress = Started, // set by DocumentMiscService
    Acquainted = AllFinished, // returned by ApprovementSlotExtensions
    Completed = AllFinished // set by DocumentMiscService
}

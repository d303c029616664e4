namespace Demands.Core.Model.Signatures;

/// <summary>
/// There is no not-started member. AcquaintanceDetail uses a null progress for that case.
/// </summary>
public enum AcquaintanceProgress
{
    Started,
    AllFinished
}

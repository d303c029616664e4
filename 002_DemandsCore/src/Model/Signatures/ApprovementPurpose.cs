/*
 * Approvement purpose strings. Each constant equals its own name through nameof, so renaming a
 * constant also changes the stored value.
 */
namespace Demands.Core.Model.Signatures;

public static class ApprovementPurpose
{
    public const string InnerEmployeeApproving = nameof(InnerEmployeeApproving);
    public const string InnerChiefApproving = nameof(InnerChiefApproving);
    public const string OuterApproving = nameof(OuterApproving);
    public const string Ratification = nameof(Ratification);
    public const string ReceiverApproving = nameof(ReceiverApproving);
}

/*
 * Marked obsolete in favour of string purpose values, so each use of this enum raises an obsolete
 * warning.
 */
namespace Demands.Core.Data.DTO.Signatures
{
    [Obsolete("Use ApprovementPurpose string values")]
    public enum ApprovementPurpose
    {
        InnerEmployeeApproving,
        InnerChiefApproving,
        OuterApproving,
        Ratification,
        ReceiverApproving
    }
}

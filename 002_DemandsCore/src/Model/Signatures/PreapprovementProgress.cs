/*
 * Preapprovement progress, with combined states for approving alongside approved or rejected.
 */
namespace Demands.Core.Model.Signatures
{
    public enum PreapprovementProgress
    {
        Approving,

        ApprovingAndApproved,

        ApprovingAndRejected,

        Approved,

        Rejected
    }
}

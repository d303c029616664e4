namespace Demands.Core.Model.Signatures
{
    public enum PreapprovementState
    {
        /// <summary>
        /// Started is 0 and NotStarted is 3, so an unset state reads as Started.
        /// </summary>
        Started,

        Approved,

        Rejected,

        NotStarted,

        Revoked,

        // Aliases: names other parts use for the members above (same values).
        Preapproving = Started, // set and read by SendToPreapprovement
        NotInstalled = NotStarted, // read by SignatureSlotListViewService
        Signed = Approved // read by SignatureSlotListViewService
    }
}

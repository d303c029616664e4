namespace Demands.Core.Model.Signatures
{
    /// <summary>
    /// Pending is 3 though declared second. Numeric comparisons and sorting follow the values, not
    /// the declaration order.
    /// </summary>
    public enum VerificationState
    {
        NotStarted = 0,

        Pending = 3,

        Started = 1,

        Verified = 2
    }
}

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

        Verified = 2,

        // Aliases: names other parts use for the members (same values).
        Refused = Pending, // set by BackToWork: the verified result is withdrawn, the verification waits for the work again
        FailVerified = OnVerification, // read by ReturnToWork: the verifier fails the running verification by returning the work
        OnVerification = Started, // set by StartVerification
        Verifying = Pending, // set by ReturnToWork: the verification waits for the work again, and starts once it is implemented
        PendingVerification = Pending // set by StartImplementation, read by StartVerification
    }
}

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

        // New member Refused, then aliases: names other parts use for the members (same values).
        Refused = 4, // set by BackToWork: the verified result is withdrawn (no counterpart, so a new value)
        FailVerified = Refused, // read by ReturnToWork: a failed verification, the only failed value set is Refused
        OnVerification = Started, // set by StartVerification
        Verifying = Started, // set by ReturnToWork: verification runs again
        PendingVerification = Pending // set by StartImplementation, read by StartVerification
    }
}

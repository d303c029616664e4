namespace Demands.Core.Model
{
    /// <summary>
    /// Purpose for which access is granted; View is the zero default.
    /// </summary>
    public enum DocumentAccessObjective
    {
        View,
        Acquaint,
        Approve,
        Implement,
        Coordinate,
        Preapprove,
        Access,
        Control,
        Verify,

        // Aliases: names other parts use for the members above (same values).
        Acquaintance = Acquaint, // set by DocumentAccessTrigger for acquaintance slots
        Approvement = Approve, // set by DocumentAccessTrigger for approvers and their delegates
        HumanResourceApprovement = Approve, // set by DocumentAccessTrigger for approval delegates
        ForReceiveApproval = Approve, // set by the SendToApprovement/SetControllers/SetImplementation access triggers
        Implementation = Implement, // set by DocumentAccessTrigger for implementors
        ForCoordination = Coordinate, // set by SendToCoordination access trigger
        Review = Coordinate, // set by DocumentAccessTrigger for a DocumentReview (coordination) delegation
        Preapprovement = Preapprove, // set by DocumentAccessTrigger for preapprovers
        AddedByUser = Access, // set and read by UpdateAccess: access a user granted by hand
        ForEdit = View // set by UpdateAccess access trigger for the editor himself, so it is not taken for user-granted access
    }
}

namespace Demands.Core.Model
{
    /// <summary>
    /// How implementation control was assigned; AssignedByAuthor is the zero default.
    /// </summary>
    public enum ImplementationControlSource
    {
        AssignedByAuthor,
        AssignedBySystem,
        SelfAssigned,
        Delegated,

        // Aliases: names other parts use for the members above (same values).
        Internal = AssignedByAuthor, // read by the SendToApprovement/SetImplementation access triggers
        Manual = AssignedByAuthor // read by ImplementationSlotExtensions: controllers the author named
    }
}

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
        Delegated
    }
}

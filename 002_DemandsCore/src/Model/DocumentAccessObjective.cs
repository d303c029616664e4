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
        Verify
    }
}

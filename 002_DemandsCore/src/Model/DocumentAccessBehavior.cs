namespace Demands.Core.Model
{
    /// <summary>
    /// Document access mode; Manual is the zero default.
    /// </summary>
    public enum DocumentAccessBehavior
    {
        Manual,
        Restricted,
    }
}

namespace Demands.Core.Model
{
    /// <summary>
    /// Document access mode; Manual is the zero default.
    /// </summary>
    public enum DocumentAccessBehavior
    {
        Manual,
        Restricted,

        // Aliases: names other parts use for the members above (same values).
        Simple = Manual, // set by 003 EditBase converter for unrestricted access
        RestrictedWithSignatureForOperation = Restricted // set and read by 003 EditBase converter
    }
}

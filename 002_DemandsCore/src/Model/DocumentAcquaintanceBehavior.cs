/*
 * Two acquaintance modes; Manual is zero, so an unset behavior reads as Manual.
 */
namespace Demands.Core.Model
{
    public enum DocumentAcquaintanceBehavior
    {
        Manual,
        Restricted,
    }
}

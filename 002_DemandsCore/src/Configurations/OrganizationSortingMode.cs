/*
 * Two ways to order organizations; Default is zero, so an unset mode means Default.
 */
namespace Demands.Core.Configurations
{
    public enum OrganizationSortingMode
    {
        Default,
        ChildrenCount
    }
}

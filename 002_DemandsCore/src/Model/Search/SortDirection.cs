/*
 * Sort direction, ascending or descending.
 */
namespace Demands.Core.Model.Search
{
    public enum SortDirection
    {
        Ascending,
        Descending
    }
}

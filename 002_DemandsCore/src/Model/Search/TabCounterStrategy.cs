namespace Demands.Core.Model.Search
{
    /// <summary>
    /// None is 0, so a tab shows no counter unless Quantity is set.
    /// </summary>
    public enum TabCounterStrategy
    {
        None,
        Quantity
    }
}

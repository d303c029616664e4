namespace Demands.Core.Model.Search
{
    /// <summary>
    /// None is 0, so a tab shows no counter unless Quantity is set.
    /// </summary>
    public enum TabCounterStrategy
    {
        None,
        Quantity,

        // Aliases: names other parts use for the members above (same values).
        No = None, // set by SectionFactory: no counter
        Primary = Quantity, // set by SectionFactory: the tab shows its count
        AttentionItems = Quantity // read by SectionCache: the counted tabs
    }
}

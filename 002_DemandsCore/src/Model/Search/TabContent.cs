namespace Demands.Core.Model.Search
{
    /// <summary>
    /// Documents is 0, so an unset tab content reads as Documents.
    /// </summary>
    public enum TabContent
    {
        Documents,

        ProfileHistory,

        DocumentsWithTasks,  // не используется документах

        Tasks,

        // Aliases: names other parts use for the members above (same values).
        Honey = ProfileHistory // set by SectionFactory for the history tabs ("История")
    }
}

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

        Tasks
    }
}

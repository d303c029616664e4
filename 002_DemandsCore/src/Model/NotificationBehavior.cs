namespace Demands.Core.Model
{
    public enum NotificationBehavior
    {
        /// <summary>
        /// Enabled is the zero default.
        /// </summary>
        Enabled,
        DisableAll,
        DisableByDocumentTypes,

        // Aliases: names other parts use for the members above (same values).
        Everything = Enabled, // read by DocumentPushMessageExtensions
        Nothing = DisableAll, // read by DocumentPushMessageExtensions
        DocumentTypes = DisableByDocumentTypes // read by DocumentPushMessageExtensions
    }
}

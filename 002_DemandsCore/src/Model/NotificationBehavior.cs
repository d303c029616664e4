namespace Demands.Core.Model
{
    public enum NotificationBehavior
    {
        /// <summary>
        /// Enabled is the zero default.
        /// </summary>
        Enabled,
        DisableAll,
        DisableByDocumentTypes
    }
}

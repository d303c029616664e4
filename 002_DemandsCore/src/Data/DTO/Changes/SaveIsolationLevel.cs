namespace Demands.Core.Data.DTO.Changes
{
    /// <summary>
    /// Serializable is the default save mode in IChangeDataService.Save; ReadCommitted skips the
    /// concurrent-save check.
    /// </summary>
    public enum SaveIsolationLevel
    {
        // Allows you to save change without checking previous saves by other concurrent threads.
        ReadCommitted,

        // Prevents you from saving change if another concurrent thread already saved data
        // that changes data this thread changed too.
        Serializable
    }
}

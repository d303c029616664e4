using Demands.Core.Model.Profiles;

namespace Demands.Services.Jobs.Push;

/// <summary>
/// A push to one receiver; the external fields are filled only when it is to be sent through
/// external services too (see TrySetExternalNotification).
/// </summary>
public abstract class NotificationJob : Job
{
    /// <summary>
    /// One of the NotificationType constants.
    /// </summary>
    public abstract string Type { get; }

    public Profile ReceiverProfile { get; set; }

    public bool NotifyViaExternalServices { get; set; }

    public string NotificationText { get; set; }

    public string NotificationTitle { get; set; }

    public bool NotificationIsUrgent { get; set; }
}

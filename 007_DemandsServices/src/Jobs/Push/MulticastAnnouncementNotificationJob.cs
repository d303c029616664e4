using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Services.Jobs.Push;

/// <summary>
/// Tells a receiver of a published multicast announcement about it.
/// </summary>
public class MulticastAnnouncementNotificationJob : NotificationJob, IDocumentNotification
{
    public override string Type => NotificationType.MulticastAnnouncement;

    public Document Document { get; set; }

    public ProfileHistoryItem ProfileHistoryItem { get; set; }

    public bool IsImportant { get; set; }
}

using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Services.Jobs.Push;

/// <summary>
/// Tells the receiver that the document changed; ProfileHistoryItem is the receiver's history entry
/// for the change, null when none was written.
/// </summary>
public class DocumentChangedNotificationJob : NotificationJob, IDocumentNotification
{
    public override string Type => NotificationType.DocumentChanged;

    public Document Document { get; set; }

    public ProfileHistoryItem? ProfileHistoryItem { get; set; }
}

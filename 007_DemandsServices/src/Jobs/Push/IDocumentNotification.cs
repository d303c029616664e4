/*
 * Shape of a notification about a document for one receiver profile. It carries the title, text
 * and urgency, and whether external services should also deliver it. Type is read-only, while
 * every other member can be set.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Jobs.Push;

/// <summary>
/// Уведомление об изменении документа
/// </summary>
public interface IDocumentNotification
{
    string Type { get; }
    Profile ReceiverProfile { get; set; }
    bool NotifyViaExternalServices { get; set; }
    string NotificationText { get; set; }
    string NotificationTitle { get; set; }
    bool NotificationIsUrgent { get; set; }
    Document Document { get; set; }
}

/// <summary>
/// String constants naming notification kinds.
/// </summary>
public static class NotificationType
{
    /// <summary>
    /// Each value is its own member name via nameof, so renaming a member also changes the string
    /// it produces.
    /// </summary>
    public const string DocumentChanged = nameof(DocumentChanged);
    public const string RolesChanged = nameof(RolesChanged);
    public const string NewDiscussionMessage = nameof(NewDiscussionMessage);
    public const string MarkDiscussionMessagesAsRead = nameof(MarkDiscussionMessagesAsRead);
    public const string MulticastAnnouncement = nameof(MulticastAnnouncement);
    public const string TabCounterChanged = nameof(TabCounterChanged);
    public const string ExpiredDocuments = nameof(ExpiredDocuments);
}

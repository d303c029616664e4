namespace Demands.Services.Jobs.Push;

/// <summary>
/// Tells the receiver that documents of theirs are past their deadline.
/// </summary>
public class ExpiredDocumentsNotificationJob : NotificationJob
{
    public override string Type => NotificationType.ExpiredDocuments;

    public DateTime CreateTime { get; set; }
}

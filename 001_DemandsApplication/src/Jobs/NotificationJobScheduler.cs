using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Push;
using Demands.Core.Data.API;
using Demands.Services.Jobs;
using Demands.Services.Jobs.Push;

namespace Demands.Application.Jobs;

/// <summary>
/// Sends the pushes meant to go through the external services (see TrySetExternalNotification) to
/// every notification channel; the job is turned into its message when scheduled, so the run
/// carries only the message.
/// </summary>
public abstract class NotificationJobScheduler<TJob, TMessage> : JobScheduler<TJob>
    where TJob : NotificationJob
    where TMessage : PushMessageViewDTO
{
    private static IExternalNotificationServiceProvider Channels => Core.Service<IExternalNotificationServiceProvider>.GetInstance();

    protected abstract TMessage ToMessage(TJob job);

    protected override void Schedule(TJob job)
    {
        if (!job.NotifyViaExternalServices)
        {
            return;
        }

        var message = ToMessage(job);
        JobStorage.ScheduleJob(() => Send(message), job.Priority);
    }

    public Task Send(TMessage message)
    {
        return Common.TaskEx.WhenAll(Channels.GetAll().Select(x => x.SendAsync(message)));
    }
}

public class DocumentChangedNotificationJobScheduler : NotificationJobScheduler<DocumentChangedNotificationJob, DocumentChangedMessageViewDTO>
{
    protected override DocumentChangedMessageViewDTO ToMessage(DocumentChangedNotificationJob job) => job.ToMessageViewDTO();
}

public class ExpiredDocumentsNotificationJobScheduler : NotificationJobScheduler<ExpiredDocumentsNotificationJob, ExpiredDocumentsMessageViewDTO>
{
    protected override ExpiredDocumentsMessageViewDTO ToMessage(ExpiredDocumentsNotificationJob job) => job.ToMessageViewDTO();
}

/// <summary>
/// A published multicast announcement reaches each receiver as a document change of the
/// announcement, typed MulticastAnnouncement.
/// </summary>
public class MulticastAnnouncementNotificationJobScheduler : NotificationJobScheduler<MulticastAnnouncementNotificationJob, DocumentChangedMessageViewDTO>
{
    protected override DocumentChangedMessageViewDTO ToMessage(MulticastAnnouncementNotificationJob job) => job.ToMessageViewDTO();
}

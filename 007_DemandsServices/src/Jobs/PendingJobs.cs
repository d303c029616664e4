using Demands.Core;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Model.Documents;
using Demands.Services.Jobs.Push;

namespace Demands.Services.Jobs;

/// <summary>
/// Jobs queued in the current business transaction. They are not run here: IJobService takes them
/// once the transaction's changes are saved and hands them to the schedulers, so a job only ever
/// sees stored data.
/// </summary>
public static class PendingJobs
{
    /// <summary>
    /// Stored in the business transaction context, so each transaction has its own list.
    /// </summary>
    private static List<Job> Jobs => BussinessTransactionContext.GetOrAdd("PendingJobs", new List<Job>());

    public static void Add(Job job)
    {
        Jobs.Add(job);
    }

    /// <summary>
    /// Pushes reach users waiting on the screen, so they go ahead of the other jobs.
    /// </summary>
    public static void AddPushNotificationJob<TJob>(TJob job)
        where TJob : NotificationJob
    {
        job.Priority = JobPriority.High;
        Add(job);
    }

    /// <summary>
    /// The search tokens are rebuilt from the saved document, so one job per document is enough
    /// however often it changed in the transaction.
    /// </summary>
    public static void AddDocumentTokensChangedJob(Document document)
    {
        if (Jobs.OfType<DocumentTokensChangedJob>().Any(x => x.DocumentId == document.Id))
            return;

        Add(new DocumentTokensChangedJob(document.Id));
    }

    /// <summary>
    /// Returns the queued jobs in the order they were added and empties the queue.
    /// </summary>
    public static List<Job> TakeAll()
    {
        var jobs = Jobs.ToList();
        Jobs.Clear();
        return jobs;
    }
}

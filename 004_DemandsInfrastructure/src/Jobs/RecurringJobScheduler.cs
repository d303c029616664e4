/*
 * Base class for recurring Hangfire jobs. Schedule registers the derived type's Execute under
 * JobId with its cron expression and queue. Hangfire later calls Execute, which wraps the derived
 * ExecuteJob in logging.
 */
using Demands.Core;
using Demands.Core.Data.DTO.Changes;
using Demands.Services.Jobs;
using Hangfire;
using Microsoft.Extensions.Logging;

namespace Demands.Infrastructure.Jobs;

/// <summary>
/// TSelf must be the derived class itself, because Hangfire creates that type to run Execute.
/// </summary>
public abstract class RecurringJobScheduler<TSelf> : IRecurringJobScheduler
    where TSelf : RecurringJobScheduler<TSelf>
{
    public abstract string JobId { get; }

    protected abstract string CronExpression { get; }

    protected ILogger<TSelf> Logger => Service<ILogger<TSelf>>.GetInstance();

    protected virtual JobPriority Priority => JobPriority.Normal;

    public void Schedule()
    {
        // AddOrUpdate replaces any existing job with the same JobId. The cron expression is read
        // in the server's local time zone.
        RecurringJob.AddOrUpdate<TSelf>(
            JobId,
            Priority.ToQueue(),
            x => x.Execute(),
            CronExpression,
            new RecurringJobOptions { TimeZone = TimeZoneInfo.Local });
    }

    public async Task Execute()
    {
        using var _ = Logger.BeginScope("JobId", JobId);
        Logger.LogInformation("Job started {@JobId}", JobId);
        try
        {
            await ExecuteJob();
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Job failed {@JobId}", JobId);
            // The exception is rethrown after logging so Hangfire still sees the run as failed,
            // and the finish message is skipped.
            throw;
        }

        Logger.LogInformation("Job finished {@JobId}", JobId);
    }

    protected abstract Task ExecuteJob();
}

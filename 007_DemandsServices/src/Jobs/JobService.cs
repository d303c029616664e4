using Demands.Core.Data.API;
using Demands.Core.Data.DTO.Changes;
using Microsoft.Extensions.Logging;

namespace Demands.Services.Jobs;

/// <summary>
/// Takes the jobs queued in the current business transaction (<see cref="PendingJobs"/>) and hands
/// each to the schedulers that can schedule it, high priority first; the runs they queue are then
/// saved, which hands them to the job server. Call it once the transaction's changes are saved.
/// </summary>
public class JobService(IEnumerable<IJobScheduler> schedulers, ILogger<JobService> logger) : IJobService
{
    public async Task SchedulePendingJobs()
    {
        var jobs = PendingJobs.TakeAll()
            .OrderByDescending(x => x.Priority == JobPriority.High)
            .ThenBy(x => x.Priority == JobPriority.Low)
            .ToList();
        if (jobs.Count == 0)
        {
            return;
        }

        var schedulersList = schedulers.ToList();
        foreach (var job in jobs.Where(job => !schedulersList.Any(x => x.CanSchedule(job))))
        {
            logger.LogWarning("No scheduler for the job {JobType}", job.GetType().Name);
        }

        foreach (var scheduler in schedulersList)
        {
            var own = jobs.Where(scheduler.CanSchedule).ToList();
            if (own.Count > 0)
            {
                await scheduler.Schedule(own);
            }
        }

        await ChangeStorage.SaveChanges();
    }
}

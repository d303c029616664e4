/*
 * Scheduler that tells whether it can take a job and schedules batches of jobs.
 */
namespace Demands.Services.Jobs;

public interface IJobScheduler
{
    bool CanSchedule(Job job);
    Task Schedule(IEnumerable<Job> jobs);
}

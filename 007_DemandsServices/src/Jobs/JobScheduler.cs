namespace Demands.Services.Jobs;

/// <summary>
/// Schedules the jobs of one type. A run is queued with <see cref="Core.Data.API.JobStorage"/>
/// as a call of a public method of the scheduler, with ids and plain values only: it happens later
/// in a scope of its own and reads what it needs from the stored data.
/// </summary>
public abstract class JobScheduler<TJob> : IJobScheduler
    where TJob : Job
{
    public virtual bool CanSchedule(Job job)
    {
        return job is TJob;
    }

    public Task Schedule(IEnumerable<Job> jobs)
    {
        foreach (var job in jobs.OfType<TJob>())
        {
            Schedule(job);
        }

        return Task.CompletedTask;
    }

    protected abstract void Schedule(TJob job);
}

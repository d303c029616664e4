using Demands.Core.Data.DTO.Changes;

namespace Demands.Services.Jobs;

/// <summary>
/// A background job queued by a command through PendingJobs; an IJobScheduler that can schedule
/// it runs it after the command's changes are saved.
/// </summary>
public abstract class Job
{
    public JobPriority Priority { get; set; } = JobPriority.Normal;
}

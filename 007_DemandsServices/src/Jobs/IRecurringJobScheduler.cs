/*
 * Schedules one recurring job, identified by JobId.
 */
namespace Demands.Services.Jobs;

public interface IRecurringJobScheduler
{
    string JobId { get; }
    void Schedule();
}

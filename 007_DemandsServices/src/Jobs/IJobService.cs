namespace Demands.Services.Jobs;

/// <summary>
/// Entry point that reschedules background jobs which have not run yet.
/// </summary>
public interface IJobService
{
    /// <summary>
    ///     Запланировать выполнение не выполненных фоновых заданий.
    ///     Повторные задания с истёкшим сроком действия выполняются мгновенно.
    /// </summary>
    Task SchedulePendingJobs();
}

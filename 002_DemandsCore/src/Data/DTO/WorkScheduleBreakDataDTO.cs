/*
 * Holds a nullable break start and finish as TimeSpan values.
 */
namespace Demands.Core.Data.DTO
{
    public class WorkScheduleBreakDataDTO : DataDTO
    {
        public TimeSpan? StartTime { get; set; }
        public TimeSpan? FinishTime { get; set; }
    }
}

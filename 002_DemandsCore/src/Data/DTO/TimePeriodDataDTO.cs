/*
 * Holds a nullable start and finish time of day as TimeOnly values.
 */
namespace Demands.Core.Data.DTO
{
    public class TimePeriodDataDTO : DataDTO
    {
        public TimeOnly? StartTime { get; set; }
        public TimeOnly? FinishTime { get; set; }
    }
}

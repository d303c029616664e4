/*
 * Both StartTime and Period are required members, so every object initializer must set them.
 */
using Demands.Core.Model.Documents;

namespace Demands.Core.Data.DTO
{
    public class PeriodicDocumentScheduleDataDTO : DataDTO
    {
        public required DateTime StartTime { get; set; }
        public required SchedulePeriod Period { get; set; }
    }
}

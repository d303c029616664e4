/*
 * Holds optional start and finish times of day and derives the span between them.
 */
using System;

namespace Demands.Application.View.DTO;

public class TimePeriodViewDTO : ViewDTO
{
    /// <summary>
    /// Null unless both ends are set. TimeOnly subtraction wraps past midnight, so 23:00 to 01:00
    /// gives 02:00, never a negative span.
    /// </summary>
    public TimeSpan? TotalTime
    {
        get
        {
            if (FinishTime.HasValue && StartTime.HasValue)
                return FinishTime.Value - StartTime.Value;

            return null;
        }
    }
        
    public TimeOnly? StartTime { get; set; }
    public TimeOnly? FinishTime { get; set; }
}

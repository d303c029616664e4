/*
 * One break within a work schedule; either bound may be null.
 */
using Demands.Common;

namespace Demands.Application.View.DTO.Employees;

public class WorkScheduleBreakViewDTO : ViewDTO
{
    public TimeSpan? StartTime { get; set; }
    public TimeSpan? FinishTime { get; set; }
}

/*
 * Work schedule with nullable start, finish and break duration limits; Breaks starts as an empty
 * list rather than null.
 */
using Demands.Common;

namespace Demands.Application.View.DTO.Employees;

public class WorkScheduleViewDTO : ViewDTO
{
    public string Description { get; set; }
    public TimeSpan? StartTime { get; set; }
    public TimeSpan? FinishTime { get; set; }
    public TimeSpan? MinBreakDuration { get; set; }
    public TimeSpan? MaxBreakDuration { get; set; }
    public List<WorkScheduleBreakViewDTO> Breaks { get; set; } = [];
}

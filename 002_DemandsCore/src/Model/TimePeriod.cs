/*
 * A time-of-day range compared by value through ValueObject; either end may be null.
 */
using System;
using System.Collections.Generic;

namespace Demands.Core.Model;

/// <summary>
/// Временной промежуток. Используется для установки времени встречи.
/// </summary>
public class TimePeriod : ValueObject
{
    public TimeOnly? StartTime { get; set; }
    public TimeOnly? FinishTime { get; set; }

    /// <summary>
    /// Null when either end is missing. TimeOnly subtraction wraps past midnight, so a range from
    /// 23:00 to 01:00 gives 2 hours.
    /// </summary>
    public TimeSpan? TotalTime => this.FinishTime - this.StartTime;

    public bool IsNotDefined => StartTime == null && FinishTime == null;
    public bool IsFullyDefined => StartTime != null && FinishTime != null;

    public bool IsSingleDate => StartTime != null && FinishTime != null && StartTime == FinishTime;

    protected override IEnumerable<object> GetAtomicValues()
    {
        yield return StartTime;
        yield return FinishTime;
    }
    
    public bool IsTimePeriodOverlapping (TimePeriod other)
    {
        // The test is inclusive, so 10:00–11:00 and 11:00–12:00 overlap. A null bound on either
        // side makes the lifted comparisons false, so the result is then false.
        return (this.StartTime <= other.FinishTime && other.StartTime <= this.FinishTime);
    }
}

using Demands.Common;

namespace Demands.Core.Model.Organization;

/// <summary>
/// Режим работы
/// </summary>
public class WorkSchedule : TimePeriod
{
    /// <summary>
    /// Инициализация
    /// </summary>
    public WorkSchedule(TimeSpan startTime, TimeSpan finishTime)
    {
        StartTime = startTime;
        FinishTime = finishTime;
    }

    /// <summary>
    /// Инициализация
    /// </summary>
    public WorkSchedule(TimeSpan startTime, TimeSpan finishTime, TimeSpan breakStartTime, TimeSpan breakFinishTime) : this(startTime, finishTime)
    {
        // This overload replaces the break list with a single break.
        Breaks = [new WorkScheduleBreak { StartTime = breakStartTime, FinishTime = breakFinishTime }];
    }

    /// <summary>
    /// Инициализация
    /// </summary>
    public WorkSchedule()
    {
    }

    /// <summary>
    /// Стандартный режим работы
    /// </summary>
    public static readonly WorkSchedule Default;

    /// <summary>
    /// Гибкий график
    /// </summary>
    public static readonly WorkSchedule Flexible = new();

    /// <summary>
    /// Описание (опционально)
    /// </summary>
    public string? Description { get; set; }

    /// <summary>
    /// Гибкий график?
    /// </summary>
    public bool IsFlexible => IsNotDefined;

    /// <summary>
    /// Перерывы
    /// </summary>
    public List<WorkScheduleBreak> Breaks { get; set; } = [];

    /// <summary>
    /// Each break must be fully defined, have non-zero length and lie inside the schedule without
    /// equalling it, and no two breaks may intersect. Except(x) relies on an extension that is not
    /// part of LINQ.
    /// </summary>
    public bool AllBreaksValid =>
        Breaks.All(x => x.IsFullyDefined && !x.HasEqualsTime() && IsValidBreak(x))
        && Breaks.All(x => Breaks.Except(x).All(y => !x.HasIntersection(y)));

    /// <summary>
    /// Время начала перерыва
    /// </summary>
    [Obsolete]
    public TimeSpan? BreakStartTime { get; set; }

    /// <summary>
    /// Время окончания перерыва
    /// </summary>
    [Obsolete]
    public TimeSpan? BreakFinishTime { get; set; }

    /// <summary>
    /// Минимальная продолжительность перерыва
    /// </summary>
    public TimeSpan? MinBreakDuration { get; set; }

    /// <summary>
    /// Максимальная продолжительность перерыва
    /// </summary>
    public TimeSpan? MaxBreakDuration { get; set; }

    /// <summary>
    /// Default is set in the static constructor: 08:15–16:55 with a break from 12:30 to 13:10. That
    /// gives 8h40m of schedule minus 40m of break, so WorkDuration is 8h.
    /// </summary>
    static WorkSchedule()
    {
        Default = new WorkSchedule
        {
            StartTime = new TimeSpan(08, 15, 0),
            FinishTime = new TimeSpan(16, 55, 0),
            Breaks = [new WorkScheduleBreak { StartTime = new TimeSpan(12, 30, 0), FinishTime = new TimeSpan(13, 10, 0) }]
        };
    }

    protected override IEnumerable<object?> GetAtomicValues()
    {
        yield return Description;
        yield return StartTime;
        yield return FinishTime;
        yield return MinBreakDuration;
        yield return MaxBreakDuration;
        // The Breaks list is yielded as one value, so how it compares depends on the ValueObject
        // base.
        yield return Breaks;
    }

    /// <summary>
    /// Возвращает длину перерыва
    /// </summary>
    public TimeSpan? BreakDuration()
    {
        // Reads only the obsolete single-break fields. The Breaks list is ignored here.
        return BreakFinishTime - BreakStartTime;
    }

    /// <summary>
    /// Возвращает длину рабочего времени по графику
    /// </summary>
    public TimeSpan? WorkDuration()
    {
        if (!IsFullyDefined)
        {
            return null;
        }

        // For a full-day schedule the length is 24h minus the breaks.
        return GetDuration() - BreaksDuration();
    }

    /// <summary>
    /// Возвращает длину перерывов
    /// </summary>
    public TimeSpan? BreaksDuration()
    {
        // If any break is not fully defined, its duration is null and the whole sum becomes null.
        return Breaks.Aggregate<WorkScheduleBreak, TimeSpan?>(TimeSpan.Zero, (total, b) => total + b.GetDuration());
    }

    /// <summary>
    /// Проверяет, что перерыв укладывается в график работы и не совпадает с ним.
    /// </summary>
    private bool IsValidBreak(WorkScheduleBreak workScheduleBreak)
    {
        if (!workScheduleBreak.IsFullyDefined)
        {
            return false;
        }

        var theSameTime = StartTime == workScheduleBreak.StartTime && FinishTime == workScheduleBreak.FinishTime;
        // A break equal to the whole schedule is rejected even though Contains accepts it.
        return Contains(workScheduleBreak) && !theSameTime;
    }

    /// <summary>
    /// Возвращает строковое представление графика работы
    /// </summary>
    public string ToWorkIntervalString()
    {
        return StartTime.HasValue && FinishTime.HasValue
            ? $"С {StartTime:hh\\:mm} по {FinishTime:hh\\:mm}"
            : !StartTime.HasValue && !FinishTime.HasValue
                ? "Гибкий график"
                : !StartTime.HasValue
                    ? $"По {FinishTime:hh\\:mm}"
                    : $"С {StartTime:hh\\:mm}";
    }

    /// <summary>
    /// Возвращает строковое представление перерывов
    /// </summary>
    public string ToBreakIntervalString()
    {
        var breaksDescription =
            Breaks.Count switch
            {
                0 => string.Empty,
                1 => $"перерыв {Breaks[0]}",
                _ => $"перерывы {string.Join(", ", Breaks)}"
            };

        // The text is capitalised so that "перерыв" opens the sentence. Empty input stays empty.
        return breaksDescription.Capitalize();
    }

    /// <summary>
    /// Возвращает строковое представление графика работы
    /// </summary>
    public override string ToString()
    {
        var breakDesc = ToBreakIntervalString();

        return breakDesc.IsNullOrEmpty()
            ? ToWorkIntervalString()
            : ToWorkIntervalString() + " (" + breakDesc + ")";
    }
}

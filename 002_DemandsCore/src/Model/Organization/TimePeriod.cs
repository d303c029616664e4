using System.Diagnostics.CodeAnalysis;
using Demands.Common;

namespace Demands.Core.Model.Organization;

/// <summary>
/// Период времени
/// </summary>
public class TimePeriod : ValueObject, IEquatable<TimePeriod>, IComparable<TimePeriod>, IComparable
{
    /// <summary>
    /// Время начала
    /// </summary>
    [DisallowNull]
    public TimeSpan? StartTime { get; set; }

    /// <summary>
    /// Время завершения
    /// </summary>
    [DisallowNull]
    public TimeSpan? FinishTime { get; set; }

    /// <summary>
    /// Equality is by start and finish only, in that order. CompareTo looks only at the start time.
    /// </summary>
    protected override IEnumerable<object?> GetAtomicValues()
    {
        yield return StartTime;
        yield return FinishTime;
    }

    /// <inheritdoc />
    public bool Equals(TimePeriod? other)
    {
        if (other == null)
        {
            return false;
        }

        if (other.StartTime != StartTime)
        {
            return false;
        }

        if (other.FinishTime != FinishTime)
        {
            return false;
        }

        return true;
    }

    /// <inheritdoc />
    public int CompareTo(TimePeriod? other)
    {
        // A null argument is handled like a period with no start time. Periods without a start
        // sort first.
        var otherStartTime = other?.StartTime;
        if (otherStartTime == null && StartTime == null)
        {
            return 0;
        }

        if (StartTime == null)
        {
            return -1;
        }

        if (otherStartTime == null)
        {
            return 1;
        }

        return StartTime.Value.CompareTo(otherStartTime.Value);
    }

    /// <inheritdoc />
    public int CompareTo(object? obj)
    {
        return CompareTo(obj as TimePeriod);
    }

    /// <summary>
    /// Вычисляет, содержит ли этот рабочий период другой рабочий период полностью.
    /// </summary>
    /// <param name="other">Другой рабочий период.</param>
    /// <returns><see langword="true" />, если это содержит <paramref name="other" />.</returns>
    public virtual bool Contains(TimePeriod other)
    {
        // A full-day period, or any period with a missing end, is taken to contain anything.
        if (IsFullDay || !IsFullyDefined || !other.IsFullyDefined)
        {
            return true;
        }

        var section1 = ToComparablePeriod(this);
        // When the other period starts earlier in the clock day, it is moved to the next day. For
        // example, 22:00–06:00 contains 02:00–03:00 because 02:00 is read as the following day.
        var section2 = ToComparablePeriod(other, other.StartTime < StartTime);

        return section1.StartDate <= section2.StartDate && section1.FinishDate >= section2.FinishDate;
    }

    /// <summary>
    /// Вычисляет, имеет ли этот временной период пересечение с другим временным периодом.
    /// </summary>
    /// <param name="other">The other period.</param>
    /// <returns><see langword="true" />, если есть пересечение с <paramref name="other" />.</returns>
    public virtual bool HasIntersection(TimePeriod other)
    {
        // Undefined or full-day periods always count as intersecting.
        if (IsFullDay || !other.IsFullyDefined || !IsFullyDefined)
        {
            return true;
        }

        var section1 = ToComparablePeriod(this);
        var section2 = ToComparablePeriod(other);
        var section3 = ToComparablePeriod(other, other.StartTime < StartTime);

        // The bounds are strict, so periods that only touch, such as 12:00–13:00 and 13:00–14:00,
        // do not intersect.
        return (section1.StartDate < section2.FinishDate && section1.FinishDate > section2.StartDate) ||
               (section1.StartDate < section3.FinishDate && section1.FinishDate > section3.StartDate);
    }

    /// <summary>
    /// Получает продолжительность.
    /// </summary>
    public virtual TimeSpan? GetDuration()
    {
        if (!IsFullyDefined)
        {
            return null;
        }

        // A start equal to the finish means a whole day, not zero length.
        if (IsFullDay)
        {
            return TimeSpan.FromDays(1);
        }

        var comparablePeriod = ToComparablePeriod(this);
        // For a period that crosses midnight the finish is moved to the next day. For example,
        // 22:00–06:00 gives 8 hours.
        return comparablePeriod.FinishDate!.Value - comparablePeriod.StartDate!.Value;
    }

    /// <summary>
    /// Не определено?
    /// </summary>
    public virtual bool IsNotDefined => StartTime is null && FinishTime is null;

    /// <summary>
    /// Определено полностью?
    /// </summary>
    public virtual bool IsFullyDefined => StartTime is not null && FinishTime is not null;

    /// <summary>
    /// Полный рабочий день?
    /// </summary>
    public bool IsFullDay => IsFullyDefined && StartTime == FinishTime;

    /// <summary>
    /// Переход через полночь?
    /// </summary>
    public bool IsCrossMidnight => IsFullyDefined && StartTime > FinishTime;

    /// <summary>
    /// Преобразовать в сравниваемый период.
    /// </summary>
    protected static Period ToComparablePeriod(TimePeriod value, bool nextDay = false) => new()
    {
        StartDate = (DateTime.Today + value.StartTime) + (nextDay ? TimeSpan.FromDays(1) : TimeSpan.Zero),
        FinishDate = (DateTime.Today + value.FinishTime) + (value.IsCrossMidnight ? TimeSpan.FromDays(1) : TimeSpan.Zero) +
                     (nextDay ? TimeSpan.FromDays(1) : TimeSpan.Zero)
    };
}

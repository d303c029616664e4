/*
 * A break inside a work schedule. WorkSchedule.AllBreaksValid rejects breaks whose start equals
 * finish, because TimePeriod would read them as a full day.
 */
namespace Demands.Core.Model.Organization;

/// <summary>
/// Перерыв
/// </summary>
public class WorkScheduleBreak : TimePeriod
{
    public bool HasEqualsTime()
    {
        // A partly defined break never counts as having equal times.
        if (!StartTime.HasValue || !FinishTime.HasValue)
        {
            return false;
        }

        return StartTime.Value == FinishTime.Value;
    }

    /// <inheritdoc />
    public override string ToString()
    {
        // An incomplete break renders as an empty string.
        return StartTime.HasValue && FinishTime.HasValue
            ? $"c {StartTime:hh\\:mm} по {FinishTime:hh\\:mm}"
            : string.Empty;
    }
}

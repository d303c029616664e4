using System.Globalization;
using Demands.Core.Model;
using Demands.Core.Model.Organization;

namespace Demands.Services;

/// <summary>
/// A five-day week (Saturday and Sunday rest) corrected by the special dates of the configuration.
/// </summary>
public class WorkCalendarService : IWorkCalendarService
{
    private readonly IReadOnlyDictionary<DateTime, CalendarDayType> _specialDates;

    public WorkCalendarService(WorkCalendarConfiguration configuration)
    {
        _specialDates = configuration.SpecialDates.ToDictionary(
            x => DateTime.Parse(x.Key, CultureInfo.InvariantCulture).Date,
            x => x.Value);
    }

    public DateTime GetNextWorkDay(DateTime date, int daysToAdd = 1)
    {
        var result = date;
        for (var added = 0; added < daysToAdd;)
        {
            result = result.AddDays(1);
            if (!IsRestOrExtraRestDay(result))
            {
                added++;
            }
        }

        return result;
    }

    public bool IsExtraRestDay(DateTime date) => GetSpecialType(date) == CalendarDayType.ExtraRestDay;

    /// <summary>
    /// A weekend is a rest day unless it is worked (ExtraWorkDay); any day may be made an extra
    /// rest day.
    /// </summary>
    public bool IsRestOrExtraRestDay(DateTime date) => GetDayType(date) is CalendarDayType.RestDay or CalendarDayType.ExtraRestDay;

    public bool IsShortTimeWorkDay(DateTime date) => GetSpecialType(date) == CalendarDayType.ShortTimeWorkDay;

    /// <summary>
    /// The special dates within the period (an open end is not bounded). A moved day is a weekend
    /// made a working day (ExtraWorkDay), and those are left out when ignoreMovedDays is set.
    /// </summary>
    public IReadOnlyDictionary<DateTime, CalendarDayType> GetSpecialDates(Period period, bool ignoreMovedDays = false)
    {
        return _specialDates
            .Where(x => (period.StartDate is null || x.Key >= period.StartDate.Value.Date)
                        && (period.FinishDate is null || x.Key <= period.FinishDate.Value.Date))
            .Where(x => !ignoreMovedDays || x.Value != CalendarDayType.ExtraWorkDay)
            .OrderBy(x => x.Key)
            .ToDictionary(x => x.Key, x => x.Value);
    }

    private CalendarDayType? GetSpecialType(DateTime date) =>
        _specialDates.TryGetValue(date.Date, out var type) ? type : null;

    private CalendarDayType GetDayType(DateTime date) =>
        GetSpecialType(date) ?? (date.DayOfWeek is DayOfWeek.Saturday or DayOfWeek.Sunday ? CalendarDayType.RestDay : CalendarDayType.WorkDay);
}

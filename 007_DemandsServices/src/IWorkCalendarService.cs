/*
 * Work calendar queries: moving a date by a count of working days (one by default), classifying
 * single days, and listing special dates within a period.
 */
using Demands.Core.Model;
using Demands.Core.Model.Organization;

namespace Demands.Services;

public interface IWorkCalendarService
{
    DateTime GetNextWorkDay(DateTime date, int daysToAdd = 1);
    bool IsExtraRestDay(DateTime date);
    bool IsRestOrExtraRestDay(DateTime date);
    bool IsShortTimeWorkDay(DateTime date);
    IReadOnlyDictionary<DateTime, CalendarDayType> GetSpecialDates(Period period, bool ignoreMovedDays = false);
}

/*
 * Schedule periods: month, quarter, half year and year.
 */
namespace Demands.Core.Model.Documents;

public enum SchedulePeriod
{
    Month,
    Quarter,
    HalfYear,
    Year
}

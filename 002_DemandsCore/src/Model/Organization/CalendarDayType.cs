/*
 * Kinds of calendar day, numbered explicitly from 0 to 4.
 */
namespace Demands.Core.Model.Organization
{
    public enum CalendarDayType
    {
        ExtraWorkDay = 0,
        ExtraRestDay = 1,
        ShortTimeWorkDay = 2,
        WorkDay = 3,
        RestDay = 4
    }
}

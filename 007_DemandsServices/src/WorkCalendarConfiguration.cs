using Demands.Core.Model.Organization;
using Solo.Toolbox.Configurations;

namespace Demands.Services;

/// <summary>
/// Конфигурация "Производственный календарь": дни, отличные от обычной пятидневки.
/// </summary>
public class WorkCalendarConfiguration : ICustomConfiguration
{
    /// <summary>
    /// Особые дни по дате ("2027-01-07": "ExtraRestDay"): праздники и перенесённые выходные
    /// (ExtraRestDay), рабочие субботы и воскресенья (ExtraWorkDay), сокращённые предпраздничные дни
    /// (ShortTimeWorkDay).
    /// </summary>
    public Dictionary<string, CalendarDayType> SpecialDates { get; set; } = new();
}

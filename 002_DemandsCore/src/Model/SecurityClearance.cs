using System.ComponentModel.DataAnnotations;

namespace Demands.Core.Model
{
    /// <summary>
    /// Clearance forms in ascending order; None is the zero default.
    /// </summary>
    public enum SecurityClearance
    {
        [Display(Name = "Нет")]
        None,

        [Display(Name = "Первая форма")]
        First,

        [Display(Name = "Вторая форма")]
        Second,

        [Display(Name = "Третья форма")]
        Third,

        // Aliases: names other parts use for the members above (same values).
        [Display(Name = "Нет")]
        Unknown = None, // set by 006 EmployeeAndAppointmentBuilder
        [Display(Name = "Первая форма")]
        AccessLevel1 = First, // set by 006 EmployeeAndAppointmentBuilder
        [Display(Name = "Вторая форма")]
        AccessLevel2 = Second, // set by 006 EmployeeAndAppointmentBuilder
        [Display(Name = "Третья форма")]
        AccessLevel3 = Third // set by 006 EmployeeAndAppointmentBuilder
    }
}

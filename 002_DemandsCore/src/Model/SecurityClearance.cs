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
        Third
    }
}

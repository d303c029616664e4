using System.ComponentModel.DataAnnotations;

namespace Demands.Core.Model
{
    /// <summary>
    /// Display names are shown to users; None is the zero default.
    /// </summary>
    public enum SecurityClassification
    {
        [Display(Name = "Без грифа")]
        None,

        [Display(Name = "ДСП")]
        Internal,

        [Display(Name = "Конфиденциально")]
        Confidential
    }
}

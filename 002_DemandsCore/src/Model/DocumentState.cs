using System.ComponentModel.DataAnnotations;

namespace Demands.Core.Model
{
    /// <summary>
    /// Display names are what users see; Implementing, not Draft, is the zero default.
    /// </summary>
    public enum DocumentState
    {
        /// <summary>
        /// Reordering members changes their numeric values and breaks any stored numeric states.
        /// </summary>
        [Display(Name = "На исполнении")]
        Implementing,

        [Display(Name = "Отклонено")]
        Rejected,

        [Display(Name = "На согласовании")]
        Approving,

        [Display(Name = "Исполнено")]
        Implemented,

        [Display(Name = "Отозвано")]
        Revoked,

        [Display(Name = "Удалено")]
        Deleted,

        [Display(Name = "Отказано в исполнении")]
        RefusedToImplement,

        [Display(Name = "Черновик")]
        Draft,

        [Display(Name = "На редактировании")]
        Editing,

        /// <summary>
        /// Added last, so the earlier numeric values stay unchanged.
        /// </summary>
        [Display(Name = "Согласовано")]
        Approved
    }
}

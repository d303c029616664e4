using System.ComponentModel.DataAnnotations;

namespace Demands.Core.Model.Signatures;

/// <summary>
/// No member has the value 2. Keep the numbers fixed when adding or moving members.
/// </summary>
public enum ImplementationState
{
    [Display(Name = "Ожидание исполнения")]
    NotStarted = 0,

    [Display(Name = "В процессе исполнения")]
    Started = 1,

    [Display(Name = "Исполнено")]
    Implemented = 3,

    [Display(Name = "Отказано в исполнении")]
    Refused = 4,

    [Display(Name = "Исполнение отменено")]
    Revoked = 5,

    /// <summary>
    /// Pending is 6, the highest value, though its label reads close to Started.
    /// </summary>
    [Display(Name = "На исполнении")]
    Pending = 6
}

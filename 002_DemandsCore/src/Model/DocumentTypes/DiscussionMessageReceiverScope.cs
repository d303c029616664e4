using System.ComponentModel.DataAnnotations;

namespace Demands.Core.Model.DocumentTypes;

public enum DiscussionMessageReceiverScope
{
    /// <summary>
    /// Each Display name is the label read for that option.
    /// </summary>
    [Display(Name = "Всем пользователям")]
    All,
    [Display(Name = "Только персональные сообщения")]
    EmployeeAndMyself,
    [Display(Name = "Только самому себе")]
    Myself,

    // Aliases: names other parts use for the members above (same values).
    [Display(Name = "Только персональные сообщения")]
    One = EmployeeAndMyself, // read by the receiver autocomplete: personal messages only
    [Display(Name = "Только самому себе")]
    OnlySender = Myself // read by the receiver autocomplete: only to oneself
}

/*
 * Limits whom discussion messages may address: all users, personal messages only, or oneself only.
 * Each scope carries a Russian display name.
 */
using System.ComponentModel.DataAnnotations;

namespace Demands.Core.Model.DocumentTypes;

public enum DiscussionMessageReceiverScope
{
    [Display(Name = "Всем пользователям")]
    All,
    [Display(Name = "Только персональные сообщения")]
    EmployeeAndMyself,
    [Display(Name = "Только самому себе")]
    Myself
}

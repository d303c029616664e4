/*
 * Statuses a document can have for a user, each with a Russian caption set through the
 * DataAnnotations Display attribute. The main members take consecutive values from 0 (OnSign) to
 * 31 (Approving). The trailing aliases add no new values. Each alias reuses a main member's number
 * and caption, so casting, comparing or storing an alias is the same as using its target. For
 * example, MySent and Sent are both 16.
 */
using System.ComponentModel.DataAnnotations;

namespace Demands.Core.Model
{
    /// <summary>
    /// Values follow declaration order, so inserting or reordering a main member renumbers every
    /// member after it and changes what any integer form of these statuses means. New statuses
    /// belong after Approving.
    /// </summary>
    public enum DocumentUserStatus
    {
        /// <summary>
        /// OnSign is zero, so a default or uninitialised status reads as OnSign.
        /// </summary>
        [Display(Name = "На подписи")]
        OnSign,
        [Display(Name = "Подпись делегирована")]
        OnSignDelegated,
        [Display(Name = "В работе")]
        InWork,
        [Display(Name = "Исполнение делегировано")]
        InWorkDelegated,
        [Display(Name = "Можно взять в работу")]
        InWorkUnassigned,
        [Display(Name = "Идёт ознакомление")]
        AcquaintanceStarted,
        [Display(Name = "Все ознакомились")]
        AcquaintanceFinished,
        [Display(Name = "На предсогласовании")]
        PreapprovementStarted,
        [Display(Name = "Предсогласование завершено")]
        PreapprovementFinished,
        [Display(Name = "Завершённые")]
        Implemented,
        [Display(Name = "Со сроком")]
        Deadline,
        [Display(Name = "С обсуждением")]
        Discussion,
        [Display(Name = "Есть непрочтённые комментарии")]
        UnreadDiscussion,
        [Display(Name = "Отслеживаемые")]
        Monitored,
        [Display(Name = "Черновики")]
        Drafts,
        [Display(Name = "На редактировании")]
        OnEdit,
        [Display(Name = "Отправленные")]
        Sent,
        [Display(Name = "Рассмотренные")]
        Signed,
        [Display(Name = "Отклонённые")]
        Rejected,
        [Display(Name = "Отозванные")]
        Revoked,
        [Display(Name = "Просроченные")]
        Expired,
        [Display(Name = "Срок истекает")]
        WillExpiredSoon,
        [Display(Name = "На регистрации")]
        EmpowermentStarted,
        [Display(Name = "Регистрация завершена")]
        EmpowermentFinished,
        [Display(Name = "На контроле")]
        ControlStarted,
        [Display(Name = "Контроль завершен")]
        ControlFinished,
        [Display(Name = "На согласовании у меня")]
        ApprovementStarted,
        [Display(Name = "Принятие оригинала корреспонденции")]
        OnIncomingCorrespondenceOriginalProposal,
        [Display(Name = "На ознакомлении")]
        OnAcquaintance,
        [Display(Name = "На контроле исполнения")]
        OnImplementationControl,
        [Display(Name = "Контроль исполнения завершен")]
        ImplementationControlFinished,
        /// <summary>
        /// Approving is 31 and is the last member that adds a new number; everything below it is an
        /// alias of a member above.
        /// </summary>
        [Display(Name = "На согласовании")]
        Approving,

        // Aliases: names other parts use for the members above (same values).
        [Display(Name = "Отправленные")]
        MySent = Sent, // tab "Отправленные" in SectionFactory
        /// <summary>
        /// MyFired equals Monitored (13). When 13 is turned back into a name, either name may come
        /// back, so code should compare values, not names. Each alias repeats its target's caption,
        /// so a Display lookup that lands on the alias still gives the same text.
        /// </summary>
        [Display(Name = "Отслеживаемые")]
        MyFired = Monitored, // tab "Отслеживаемые" in SectionFactory
        [Display(Name = "На контроле исполнения")]
        Composition = OnImplementationControl, // tab "Задачи" of the implementation control section
        [Display(Name = "Подпись делегирована")]
        SignDelegate = OnSignDelegated, // tab "Делегированные" of the signing section
        /// <summary>
        /// OnApproveOrSendCard shares value 17 and the caption with Signed, so a filter on either
        /// name matches the same value.
        /// </summary>
        [Display(Name = "Рассмотренные")]
        OnApproveOrSendCard = Signed, // tab "Рассмотренные" in SectionFactory
        [Display(Name = "Исполнение делегировано")]
        WorkDelegate = InWorkDelegated, // tab "Делегированные" of the work section
        [Display(Name = "Можно взять в работу")]
        WithoutResolution = InWorkUnassigned, // tab "Неназначенные" in SectionFactory
        [Display(Name = "Завершённые")]
        Done = Implemented // tab "Завершённые" of the work section
    }
}

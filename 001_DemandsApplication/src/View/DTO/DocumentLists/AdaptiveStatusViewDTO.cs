/*
 * Describes a status chip in a list: display text, attention type and an optional icon name. It
 * offers shared instances for fixed statuses and factories for counted or free-text ones. Equality
 * is by value over text, attention type and icon name, and GetHashCode uses the same three, so
 * equal chips behave as one key in sets and dictionaries.
 */
using Demands.Core.Model;

namespace Demands.Application.View.DTO.DocumentLists;

public class AdaptiveStatusViewDTO : BaseStatusViewDTO, IEquatable<AdaptiveStatusViewDTO>
{
    /// <summary>
    /// Enum name of the icon, or null when the status has none; it takes part in equality.
    /// </summary>
    public readonly string IconName;

    /// <summary>
    /// Конструктор статуса.
    /// </summary>
    /// <param name="icon">Иконка. Если null, иконка не будет отображена</param>
    /// <param name="attentionType">Тип внимания</param>
    /// <param name="text">Текст</param>
    public AdaptiveStatusViewDTO(
        StatusIcon? icon,
        AttentionType attentionType,
        string text) : base(text, attentionType)
    {
        // The null-conditional turns a null icon into a null name instead of throwing.
        IconName = icon?.ToString();
    }

    /// <summary>
    /// Shared readonly instances; their fields are readonly too, so handing one object to many list
    /// rows cannot leak changes between them.
    /// </summary>
    public static readonly AdaptiveStatusViewDTO SecurityClassificationInternal =
        new(StatusIcon.Shield, AttentionType.Warning, SecurityClassification.Internal.GetDisplayName());

    public static readonly AdaptiveStatusViewDTO SecurityClassificationConfidential =
        new(StatusIcon.Shield, AttentionType.Danger, SecurityClassification.Confidential.GetDisplayName());

    public static readonly AdaptiveStatusViewDTO Downloaded = new(StatusIcon.Download, AttentionType.Normal, "Скачано");
    public static readonly AdaptiveStatusViewDTO Expired = new(StatusIcon.WatchTimer, AttentionType.Danger, "Просрочено");
    public static readonly AdaptiveStatusViewDTO WillExpiredSoon = new(StatusIcon.WatchTimer, AttentionType.Warning, "Срок истекает");
    public static readonly AdaptiveStatusViewDTO AcquaintanceInProgress = new(StatusIcon.Eye, AttentionType.Normal, "На ознакомлении");
    public static readonly AdaptiveStatusViewDTO AcquaintanceCompleted = new(StatusIcon.Eye, AttentionType.Success, "Все ознакомились");
    /// <summary>
    /// These three share one text and have no icon, differing only in attention type, so Equals
    /// treats them as three distinct statuses.
    /// </summary>
    public static readonly AdaptiveStatusViewDTO PreapprovementApproving = new(null, AttentionType.Normal, "На предсогласовании");
    public static readonly AdaptiveStatusViewDTO PreapprovementApprovingAndApproved = new(null, AttentionType.Success, "На предсогласовании");
    public static readonly AdaptiveStatusViewDTO PreapprovementApprovingAndRejected = new(null, AttentionType.Danger, "На предсогласовании");
    public static readonly AdaptiveStatusViewDTO PreapprovementApproved = new(null, AttentionType.Success, "Предсогласование завершено");
    public static readonly AdaptiveStatusViewDTO PreapprovementRejected = new(null, AttentionType.Danger, "Предсогласование завершено");
    public static readonly AdaptiveStatusViewDTO ImplementationNotStarted = new(null, AttentionType.Normal, "Назначены исполнители");
    public static readonly AdaptiveStatusViewDTO ImplementationImplementing = new(null, AttentionType.Normal, "В работе");
    public static readonly AdaptiveStatusViewDTO ImplementationImplemented = new(null, AttentionType.Success, "Все выполнили");
    public static readonly AdaptiveStatusViewDTO ImplementationRefused = new(null, AttentionType.Danger, "Все отказались");
    public static readonly AdaptiveStatusViewDTO ImplementationImplementedAndRefused = new(null, AttentionType.Warning, "Выполнено частично");
    public static readonly AdaptiveStatusViewDTO CoordinationInProgress = new(null, AttentionType.Normal, "На регистрации");
    public static readonly AdaptiveStatusViewDTO CoordinationFinished = new(null, AttentionType.Success, "Регистрация завершена");
    public static readonly AdaptiveStatusViewDTO DeadlinePostponementProposed = new(null, AttentionType.Primary, "Запрошен перенос срока");

    /// <summary>
    /// Builds a new chip on each call; the three noun forms go to ToQuantity together with the
    /// count to make the label.
    /// </summary>
    public static AdaptiveStatusViewDTO Attachments(int count) => new(
        StatusIcon.Clip,
        AttentionType.Normal,
        count.ToQuantity("вложение", "вложения", "вложений"));

    public static AdaptiveStatusViewDTO UnreadDiscussionMessages(int count) => new(
        StatusIcon.Message,
        AttentionType.Warning,
        count.ToQuantity("непрочитанное сообщение", "непрочитанных сообщения", "непрочитанных сообщений"));

    public static AdaptiveStatusViewDTO DiscussionMessages(int count) => new(
        StatusIcon.Message,
        AttentionType.Normal,
        count.ToQuantity("сообщение", "сообщения", "сообщений"));

    /// <summary>
    /// Fallback chip with a circle icon for any text that has no dedicated instance.
    /// </summary>
    public static AdaptiveStatusViewDTO Default(string text) => new(StatusIcon.Circle, AttentionType.Normal, text);

    /// <summary>
    /// Compares text, attention type and icon name; a null icon name equals only another null.
    /// </summary>
    public bool Equals(AdaptiveStatusViewDTO other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        return Text == other.Text && ColorVariant == other.ColorVariant && IconName == other.IconName;
    }

    public override bool Equals(object obj)
    {
        if (obj is not AdaptiveStatusViewDTO item)
        {
            return false;
        }

        if (ReferenceEquals(this, item))
        {
            return true;
        }

        // Unlike the typed overload, this one also requires the exact same runtime type, so a
        // derived instance is never equal to a base one through object.Equals.
        return item.GetType() == GetType() && Equals(item);
    }

    public override int GetHashCode()
    {
        // Hashes the same three fields that Equals compares, so equal chips land in the same
        // bucket.
        return HashCode.Combine(Text, ColorVariant, IconName);
    }
}

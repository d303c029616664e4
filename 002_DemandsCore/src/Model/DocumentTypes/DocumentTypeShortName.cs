namespace Demands.Core.Model.DocumentTypes;

/// <summary>
/// Справочник кодовых имен типов документов.
/// </summary>
public static class DocumentTypeShortName
{
    /// <summary>
    /// Протокол совещания.
    /// </summary>
    public static readonly string MeetingProtocol = "Протокол совещания";

    /// <summary>
    /// Служебная записка.
    /// </summary>
    public static readonly string Demand = "Служебная записка";

    /// <summary>
    /// Уведомление.
    /// </summary>
    public static readonly string Notification = "Уведомление";

    /// <summary>
    /// Корреспонденция.
    /// </summary>
    public static readonly string Correspondence = "Корреспонденция";

    /// <summary>
    /// Приказ.
    /// </summary>
    public static readonly string Order = "Приказ";

    /// <summary>
    /// Распоряжение.
    /// </summary>
    public static readonly string Directive = "Распоряжение";

    /// <summary>
    /// Объявление.
    /// </summary>
    public static readonly string Announcement = "Объявление";

    /// <summary>
    /// Поручение.
    /// </summary>
    public static readonly string Errand = "Поручение";

    /// <summary>
    /// Больничный.
    /// </summary>
    public static readonly string SickList = "Больничный";

    /// <summary>
    /// Дополнительное согласование.
    /// </summary>
    public static readonly string AdditionalApprovement = "Дополнительное согласование";

    /// <summary>
    /// Оплата.
    /// </summary>
    public static readonly string Payment = "Оплата";

    /// <summary>
    /// Закупка.
    /// </summary>
    public static readonly string Purchase = "Закупка";

    /// <summary>
    /// Отступление.
    /// </summary>
    public static readonly string Deviation = "Отступление";

    /// <summary>
    /// Документ с ограничительной пометкой.
    /// </summary>
    public static readonly string RestrictiveDocument = "Документ с ограничительной пометкой";

    /// <summary>
    /// Заявление.
    /// </summary>
    public static readonly string Request = "Заявление";

    /// <summary>
    /// Акт.
    /// </summary>
    public static readonly string Act = "Акт";

    /// <summary>
    /// Согласование.
    /// </summary>
    public static readonly string Approvement = "Согласование";

    /// <summary>
    /// Обходной лист.
    /// </summary>
    public static readonly string BypassList = "Обходной лист";
    
    /// <summary>
    /// Список.
    /// </summary>
    public static readonly string List = "Список";
}

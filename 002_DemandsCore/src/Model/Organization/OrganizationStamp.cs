namespace Demands.Core.Model.Organization;

/// <summary>
/// Штамп организации
/// </summary>
public class OrganizationStamp
{
    /// <summary>
    /// Значение подписи в формате base64
    /// </summary>
    public string? PrintBase64Value { get; set; }

    /// <summary>
    /// Значение монохромной подписи в формате base64
    /// </summary>
    public string? MonochromePrintBase64Value { get; set; }

    /// <summary>
    /// Значение штампа подписи в формате base64
    /// </summary>
    public string? ViewBase64Value { get; set; }

    /// <summary>
    /// Заголовок подписи
    /// </summary>
    public string? Header { get; set; }

    /// <summary>
    /// Первая строка подписи
    /// </summary>
    public string? OrganizationFullNameFirstLine { get; set; }

    /// <summary>
    /// Вторая строка подписи
    /// </summary>
    public string? OrganizationFullNameSecondLine { get; set; }

    /// <summary>
    /// Третья строка подписи
    /// </summary>
    public string? OrganizationFullNameThirdLine { get; set; }

    /// <summary>
    /// Краткое наименование организации
    /// </summary>
    public string? OrganizationShortName { get; set; }

    /// <summary>
    /// Номера телефонов
    /// </summary>
    public string? Phones { get; set; }

    /// <summary>
    /// Номер факса
    /// </summary>
    public string? Fax { get; set; }

    /// <summary>
    /// Адрес электронной почты
    /// </summary>
    public string? Email { get; set; }

    /// <summary>
    /// Адрес юридического лица
    /// </summary>
    public string? Address { get; set; }
}

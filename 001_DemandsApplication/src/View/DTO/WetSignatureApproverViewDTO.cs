namespace Demands.Application.View.DTO;

/// <summary>
/// ДТО для подсистемы мокрой подписи
/// </summary>
public class WetSignatureApproverViewDTO : ViewDTO
{
    /// <summary>
    /// Организация
    /// </summary>
    public string Organization { get; set; } = null!;
    
    /// <summary>
    /// Должностть
    /// </summary>
    public string Post { get; set; } = null!;

    /// <summary>
    /// Имя
    /// </summary>
    public string FirstName { get; set; } = null!;

    /// <summary>
    /// Отчество
    /// </summary>
    public string? MiddleName { get; set; }

    /// <summary>
    /// Фамилия
    /// </summary>
    public string LastName { get; set; } = null!;
}

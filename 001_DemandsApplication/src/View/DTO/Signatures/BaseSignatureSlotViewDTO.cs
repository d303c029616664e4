using Demands.Application.View.DTO.Employees;

namespace Demands.Application.View.DTO.Signatures;

/// <summary>
/// Базовая ДТО записи на подписи
/// </summary>
public abstract class BaseSignatureSlotViewDTO : ViewDTO
{
    /// <summary>
    /// Идентификатор
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// Владелец
    /// </summary>
    public AppointmentViewDTO Owner { get; set; } = null!;

    /// <summary>
    /// Подпись
    /// </summary>
    public SignatureViewDTO? Signature { get; set; }
    
    /// <summary>
    /// Дата начала
    /// </summary>
    public DateTime? StartDate { get; set; }

    /// <summary>
    /// Цель
    /// </summary>
    public string Purpose { get; set; } = null!;
}

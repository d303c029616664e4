using Demands.Application.View.DTO.Employees;

namespace Demands.Application.View.DTO.Signatures;

/// <summary>
/// ДТО записи на подпись ознакомления
/// </summary>
public class AcquaintanceSlotViewDTO : BaseSignatureSlotViewDTO
{
    /// <summary>
    /// Состояние ознакомления
    /// </summary>
    public string AcquaintanceState { get; set; } = null!;
    
    /// <summary>
    /// Кем выполнено ознакомление
    /// </summary>
    public AppointmentViewDTO Sender { get; set; } = null!;
    
    /// <summary>
    /// Комментарий
    /// </summary>
    public string Comment { get; set; } = null!;
}

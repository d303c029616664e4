using Demands.Application.View.DTO.Employees;

namespace Demands.Application.View.DTO.Signatures;

/// <summary>
/// ДТО записи подпись "На контроль"
/// </summary>
public class EmpowermentSlotViewDTO : BaseSignatureSlotViewDTO
{
    /// <summary>
    /// Отправитель
    /// </summary>
    public AppointmentViewDTO Sender { get; set; } = null!;
    
    /// <summary>
    /// Показывать черновой контроль
    /// </summary>
    public bool ShowFullScratch { get; set; }
}

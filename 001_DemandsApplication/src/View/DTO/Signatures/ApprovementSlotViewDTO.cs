using Demands.Application.View.DTO.Employees;

namespace Demands.Application.View.DTO.Signatures;

/// <summary>
/// ДТО подписи об утверждении
/// </summary>
public class ApprovementSlotViewDTO : BaseSignatureSlotViewDTO
{
	/// <summary>
	/// Состояние утверждения
	/// </summary>
	public string ApprovementState { get; set; } = null!;
    
	/// <summary>
	/// Требуется ли электронная подпись
	/// </summary>
	public bool DigitalSignatureRequired { get; set; }

    /// <summary>
    /// Отвественный за подпись
    /// </summary>
    public AppointmentViewDTO Responsible { get; set; } = null!;

    /// <summary>
    /// Дата последнего поручения
    /// </summary>
    public DateTime? LastDelegationDate { get; set; }
}

using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.User;
using Demands.Core.Model.Signatures;

namespace Demands.Application.View.DTO.Signatures;

/// <summary>
/// ДТО переноса срока
/// </summary>
public class DeadlinePostponementViewDTO : ViewDTO
{
    /// <summary>
    /// Инициатор
    /// </summary>
    public ProfileViewDTO Initiator { get; set; } = null!;
    
    /// <summary>
    /// Новый срок
    /// </summary>
    public DateTime? NewDeadline { get; set; }

    /// <summary>
    /// Состояние
    /// </summary>
    public DeadlinePostponementState State { get; set; }

    /// <summary>
    /// Принявший решение
    /// </summary>
    public AppointmentViewDTO DecisionMaker { get; set; } = null!;

    /// <summary>
    /// Комментарий
    /// </summary>
    public string Comment { get; set; } = null!;
}

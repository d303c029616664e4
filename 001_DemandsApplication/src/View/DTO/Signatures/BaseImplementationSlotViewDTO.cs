namespace Demands.Application.View.DTO.Signatures;

/// <summary>
/// Базовая ДТО подписи исполнения
/// </summary>
public abstract class BaseImplementationSlotViewDTO : BaseSignatureSlotViewDTO
{
    /// <summary>
    /// Комментарий задачи
    /// </summary>
    public string PersonalComment { get; set; } = null!;
    
    /// <summary>
    /// Срок
    /// </summary>
    public DateTime? Deadline { get; set; }

    /// <summary>
    /// Состояние задачи
    /// </summary>
    public required string ImplementationState { get; set; }
    
    /// <summary>
    /// Задача отредактирована
    /// </summary>
    public bool IsEdited { get; set; }

    /// <summary>
    /// Срок исполнения пришел
    /// </summary>
    public bool IsDeadlineExpired { get; set; }
    
    /// <summary>
    /// Срок предварительного исполнения пришел
    /// </summary>
    public bool IsPredeadlineExpired { get; set; }
    
    /// <summary>
    /// Идентификатор поручения
    /// </summary>
    public Guid? TaskId { get; set; }
    
    /// <summary>
    /// Перенос срока задачи
    /// </summary>
    public DeadlinePostponementViewDTO DeadlinePostponement { get; set; } = null!;
}

namespace Demands.Application.View.DTO.Push;

/// <summary>
/// Base push message; Type names the message kind and Receiver fields address it.
/// </summary>
public class PushMessageViewDTO : ViewDTO
{
    public string Type { get; set; }

    public Guid ReceiverProfileId { get; set; }
    public Guid ReceiverId { get; set; }
    public Guid ReceiverOrgUnitId { get; set; }
    /// <summary>
    /// Domain and login are nullable, so a receiver may lack them.
    /// </summary>
    public Guid? ReceiverDomainId { get; set; }
    public string? ReceiverLogin { get; set; }

    /// <summary>
    /// При установленном флаге оповещение при доставке будет отправлено через жабу-дов.
    /// </summary>
    public bool NotifyViaExternalServices { get; set; }

    /// <summary>
    /// Текст который будет установлен в дисплее смартфона.
    /// Только для <see cref="NotifyViaExternalServices"/> = true.
    /// </summary>
    public string? NotificationText { get; set; }

    /// <summary>
    /// Тайтл который будет установлен в дисплее смартфона.
    /// Только для <see cref="NotifyViaExternalServices"/> = true.
    /// </summary>
    public string? NotificationTitle { get; set; }

    /// <summary>
    /// Является ли оповещение срочным.
    /// Срочные оповещения поступают приоритетнее в дисплей смартфона.
    /// Только для <see cref="NotifyViaExternalServices"/> = true.
    /// </summary>
    public bool NotificationIsUrgent { get; set; }

    /// <summary>
    /// Ссылка которая будет установлена в дисплее смартфона для перехода в дело.
    /// Только для <see cref="NotifyViaExternalServices"/> = true.
    /// </summary>
    public string? Url { get; set; }
}

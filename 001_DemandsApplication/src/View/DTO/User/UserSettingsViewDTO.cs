using Demands.Core.Model;

namespace Demands.Application.View.DTO.User;

/// <summary>
/// ДТО для настройки профиля
/// </summary>
public class UserSettingsViewDTO : ViewDTO
{
    /// <summary>
    /// Правила уведомлений
    /// </summary>
    public NotificationBehavior NotificationBehavior { get; set; }

    /// <summary>
    /// Типы документов, уведомления которых отключены   
    /// </summary>
    public DocumentTypeViewDTO[] NotificationDisabledDocumentTypes { get; set; } = null!;
}

/*
 * Command that updates user settings: the notification behaviour and the document types whose
 * notifications are disabled.
 */
using Demands.Core.Model;

namespace Demands.Application.View.DTO.Command.Users
{
    public class UpdateUserSettingsCommandViewDTO : CommandViewDTO
    {
        public NotificationBehavior NotificationBehavior { get; set; }

        public DocumentTypeViewDTO[] NotificationDisabledDocumentTypes { get; set; }
    }
}

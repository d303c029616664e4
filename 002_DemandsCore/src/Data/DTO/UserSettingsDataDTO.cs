/*
 * Keeps one employee's notification behavior, a list of document type ids, and per-type settings.
 * The constructor starts both lists empty, so they are not null right after construction.
 */
using Demands.Core.Model;

namespace Demands.Core.Data.DTO
{
    public class UserSettingsDataDTO : EntityDataDTO
    {
        public Guid EmployeeId { get; set; }
        public NotificationBehavior NotificationBehavior { get; set; }
        public List<Guid> NotificationDisabledDocumentTypesIds { get; set; }
        public List<DocumentTypeUserSettingsDataDTO> DocumentTypeSettings { get; set; }

        public UserSettingsDataDTO()
        {
            NotificationDisabledDocumentTypesIds = new List<Guid>();
            DocumentTypeSettings = new List<DocumentTypeUserSettingsDataDTO>();
        }
    }
}

/*
 * Holds a nullable discussion notification behavior for one document type; UserSettingsDataDTO
 * keeps a list of these.
 */
using Demands.Core.Model.DocumentTypes;

namespace Demands.Core.Data.DTO
{
    public class DocumentTypeUserSettingsDataDTO : EntityDataDTO
    {
        public Guid DocumentTypeId { get; set; }
        public DiscussionNotificationBehavior? DiscussionNotificationBehavior { get; set; }
    }
}

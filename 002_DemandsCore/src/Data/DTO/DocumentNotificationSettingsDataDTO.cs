/*
 * Links an employee and a document to a nullable discussion notification behavior, so an entry may
 * carry no value.
 */
using Demands.Core.Model.DocumentTypes;

namespace Demands.Core.Data.DTO
{
    public class DocumentNotificationSettingsDataDTO : EntityDataDTO
    {
        public Guid DocumentId { get; set; }
        public DiscussionNotificationBehavior? DiscussionNotificationBehavior { get; set; }
        public Guid EmployeeId { get; set; }
    }
}

/*
 * Wraps a DocumentDataDTO with tags, discussion messages, access history and notification
 * settings.
 */
namespace Demands.Core.Data.DTO
{
    public class DocumentDetailsDataDTO : EntityDataDTO
    {
        public DocumentDataDTO Document { get; set; }
        public List<TagDataDTO> Tags { get; set; }
        public List<DiscussionMessageInfoDataDTO> Discussion { get; set; }
        public IReadOnlyCollection<DocumentAccessHistoryItemDataDTO> AccessHistory { get; set; }
        public List<DocumentNotificationSettingsDataDTO> NotificationSettings { get; set; }

        /// <summary>
        /// Copies the document's Id so both objects share one identity. It presets AccessHistory
        /// and NotificationSettings to empty collections but leaves Tags and Discussion null. A
        /// null document throws NullReferenceException when its Id is read.
        /// </summary>
        public DocumentDetailsDataDTO(DocumentDataDTO document)
        {
            Id = document.Id;
            Document = document;
            AccessHistory = Array.Empty<DocumentAccessHistoryItemDataDTO>();
            NotificationSettings = new List<DocumentNotificationSettingsDataDTO>();
        }
    }
}

/*
 * Describes an implementation task with number, title, text, attachments and an optional deadline.
 * Attachments starts as an empty list.
 */
namespace Demands.Core.Data.DTO
{
    public class ImplementationTaskDataDTO : EntityDataDTO
    {
        public string Number { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public List<AttachmentDataDTO> Attachments { get; set; } = new List<AttachmentDataDTO>();
        public DateTime? Deadline { get; set; }
    }
}

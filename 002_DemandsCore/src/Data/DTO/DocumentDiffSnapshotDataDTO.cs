/*
 * Records a document's text, deadline, attachments and holder ids at a point in time, tagged with
 * a Version number. The constructor starts both lists empty.
 */
namespace Demands.Core.Data.DTO
{
    public class DocumentDiffSnapshotDataDTO : EntityDataDTO
    {
        public string Text { get; set; }

        public DateTime Time { get; set; }

        public DateTime? Deadline { get; set; }

        public List<AttachmentDataDTO> Attachments { get; set; }

        public List<Guid> HolderIds { get; set; }

        public int Version { get; set; }

        public DocumentDiffSnapshotDataDTO()
        {
            Attachments = new List<AttachmentDataDTO>();
            HolderIds = new List<Guid>();
        }
    }
}

/*
 * Wraps a full DocumentDataDTO under its own Id; DocumentHistoryItemDataDTO uses this type for its
 * snapshot.
 */
namespace Demands.Core.Data.DTO
{
    public class DocumentSnapshotDataDTO : EntityDataDTO
    {
        public DocumentDataDTO DocumentSnapshot { get; set; }
    }
}

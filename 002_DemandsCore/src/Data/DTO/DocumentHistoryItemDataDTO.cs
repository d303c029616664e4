/*
 * Records one command applied to a document: the issuer as profile type, real employee id and
 * appointment id, the command type name with its serialized JSON, and the date. It also carries a
 * snapshot that has no initializer.
 */
using Demands.Core.Model.Profiles;

namespace Demands.Core.Data.DTO
{
    public class DocumentHistoryItemDataDTO : EntityDataDTO
    {
        public Guid ProfileRealEmployeeId { get; set; }
        public ProfileType ProfileType { get; set; }
        public Guid ProfileAppointmentId { get; set; }
        public string CommandType { get; set; }
        public string CommandJson { get; set; }
        public DateTime Date { get; set; }
        public Guid DocumentId { get; set; }
        public DocumentSnapshotDataDTO DocumentSnapshot { get; set; }
    }
}

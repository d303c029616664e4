/*
 * Represents one history entry tied to a document: a date, subtitle, number and type text, and a
 * nullable read flag. The receiver and the initiator are each stored as a real employee id, an
 * appointment id and a profile type, and the entry also carries a source org unit and target org
 * units.
 */
using Demands.Core.Model.Profiles;

namespace Demands.Core.Data.DTO
{
    public class ProfileHistoryItemDataDTO : EntityDataDTO
    {
        public Guid DocumentId { get; set; }
        public DateTime Date { get; set; }
        public string Subtitle { get; set; }
        public string Number { get; set; }
        public string Type { get; set; }
        public Guid? DocumentTypeId { get; set; }
        public bool? IsRead { get; set; }

        public Guid ReceiverRealEmployeeId { get; set; }
        public Guid ReceiverAppointmentId { get; set; }
        public ProfileType ReceiverProfileType { get; set; }
        public Guid InitiatorRealEmployeeId { get; set; }
        public Guid InitiatorAppointmentId { get; set; }
        public ProfileType InitiatorProfileType { get; set; }

        public Guid FromOrgUnitId { get; set; }

        /// <summary>
        /// ToOrgUnitIds has no initializer, so it is null until set.
        /// </summary>
        public List<Guid> ToOrgUnitIds { get; set; }
        /// <summary>
        /// The id and the item are separate nullable properties, so the id can be present while the
        /// item itself is null.
        /// </summary>
        public Guid? DocumentHistoryItemId { get; set; }
        public DocumentHistoryItemDataDTO? DocumentHistoryItem { get; set; }
    }
}

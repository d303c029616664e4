/*
 * Adds a parent slot id, an acquaintance state, the sender appointment id and a comment to the
 * base signature slot fields.
 */
using Demands.Core.Model.Signatures;

namespace Demands.Core.Data.DTO.Signatures
{
    public class AcquaintanceSlotDataDTO : SignatureSlotDataDTO
    {
        public Guid ParentSlotId { get; set; }
        public AcquaintanceState AcquaintanceState { get; set; }
        public Guid SenderAppointmentId { get; set; }
        public string Comment { get; set; }
    }
}

/*
 * Records a deadline postponement: the initiator profile, the new deadline, its state, the
 * decision maker's appointment, a comment and the creation time. It has no Id and is held by
 * implementation slots and delegations.
 */
using Demands.Core.Model.Signatures;

namespace Demands.Core.Data.DTO.Signatures
{
    public class DeadlinePostponementDataDTO : DataDTO
    {
        public ProfileDataDTO Initiator { get; set; }
        public DateTime NewDeadline { get; set; }
        public DeadlinePostponementState State { get; set; }
        public Guid DecisionMakerAppointmentId { get; set; }
        public string Comment { get; set; }
        public DateTime CreateTime { get; set; }
    }
}

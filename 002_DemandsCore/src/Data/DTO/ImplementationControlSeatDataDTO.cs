/*
 * Records a control seat held by an owner appointment over one implementation slot and one
 * implementation task. It also keeps its creation time, its source and an optional granter seat
 * id.
 */
using Demands.Core.Model;

namespace Demands.Core.Data.DTO
{
    public class ImplementationControlSeatDataDTO : EntityDataDTO
    {
        public Guid OwnerAppointmentId { get; set; }
        public DateTime CreateTime { get; set; }
        public ImplementationControlSource Source { get; set; }
        public Guid ImplementationSlotId { get; set; }
        public Guid ImplementationTaskId { get; set; }
        public Guid? GranterSeatId { get; set; }
    }
}

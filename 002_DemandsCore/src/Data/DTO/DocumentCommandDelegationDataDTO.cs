/*
 * Describes one delegation: the empowerment slot, the granting appointment, the receiver's profile
 * and the time of the grant.
 */
namespace Demands.Core.Data.DTO
{
	public class DocumentCommandDelegationDataDTO : DataDTO
	{
		public Guid EmpowermentSlotId { get; set; }

		public Guid GranterAppointmentId { get; set; }

		public ProfileDataDTO ReceiverProfile { get; set; }

		public DateTime GrantTime { get; set; }
	}
}

/*
 * Carries a granter appointment, a receiving appointment and a flag for delegating on behalf of
 * the granter.
 */
namespace Demands.Core.Data.DTO
{
	public class ApprovementDelegationRuleDataDTO : DataDTO
	{
		public Guid GranterAppointmentId { get; set; }

		public Guid AppointmentId { get; set; }

		public bool AllowDelegateOnBehalfOfGranter { get; set; }
	}
}


/*
 * Carries two lists of identifiers, one for appointments and one for org units; both start empty,
 * never null.
 */
namespace Demands.Core.Data.DTO
{
	public class AcquaintanceDistributionDataDTO : DataDTO
	{
		public List<Guid> AppointmentIds { get; set; } = new List<Guid>();

		public List<Guid> OrgUnitIds { get; set; } = new List<Guid>();
	}
}

/*
 * One approver entry: an appointment, its purpose text and a sort Order.
 */
namespace Demands.Core.Data.DTO
{
	public class DocumentApproverDataDTO : DataDTO
	{
		public Guid AppointmentId { get; set; }

		public string Purpose { get; set; }

		public int Order { get; set; }
	}
}

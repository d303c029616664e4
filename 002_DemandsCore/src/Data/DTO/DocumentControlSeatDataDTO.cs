/*
 * Pairs a control date with a supervising appointment's identifier.
 */
namespace Demands.Core.Data.DTO
{
	public class DocumentControlSeatDataDTO : EntityDataDTO
	{
		public DateTime Date { get; set; }

		public Guid SupervisorAppointmentId { get; set; }
	}
}

/*
 * Stores a corrected document in Value, with the editor's profile type, real employee ID and
 * appointment ID.
 */
using Demands.Core.Model.Profiles;

namespace Demands.Core.Data.DTO
{
	public class DocumentCorrectionDataDTO : EntityDataDTO
	{
		public DocumentDataDTO Value { get; set; }

		public ProfileType EditorProfileType { get; set; }

		public Guid EditorProfileRealEmployeeId { get; set; }

		public Guid EditorProfileAppointmentId { get; set; }
	}
}

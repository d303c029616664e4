/*
 * Describes an attachment by name, description and security classification number. AttachmentId is
 * nullable, so a description can exist with no attachment linked.
 */
using Demands.Core.Model;

namespace Demands.Core.Data.DTO
{
	public class AttachmentDescriptionDataDTO : EntityDataDTO
	{
		public Guid? AttachmentId { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public string SecurityClassificationNumber { get; set; }

		public SecurityClassificationNumberingMode SecurityClassificationNumberingMode { get; set; }
	}
}

/*
 * Carries attachment metadata (file name, name, extension, hash and size) as an IAttachment.
 * NestedAttachments holds child attachments of the same type and starts as an empty list.
 */
using Demands.Core.Model;

namespace Demands.Core.Data.DTO
{
	public class AttachmentDataDTO : EntityDataDTO, IAttachment
	{
		public string FileName { get; set; }

		public string Name { get; set; }

		public string Extension { get; set; }

		public byte[] Hash { get; set; }

		public long FileSize { get; set; }

		public IReadOnlyList<AttachmentDataDTO> NestedAttachments { get; set; }

		public AttachmentDataDTO()
		{
			NestedAttachments = new List<AttachmentDataDTO>();
		}
	}
}

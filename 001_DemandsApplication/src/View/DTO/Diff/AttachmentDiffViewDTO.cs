/*
 * Attachment-specific diff entry that adds a flag for whether a diff of the file can be
 * downloaded.
 */
using Demands.Application.View.DTO.DocumentDetails;

namespace Demands.Application.View.DTO.Diff
{
    public class AttachmentDiffViewDTO : DiffViewDTO<AttachmentViewDTO>
    {
        public bool CanDownloadDiff { get; set; }

        public AttachmentDiffViewDTO(AttachmentViewDTO value, DiffState state) : base(value, state)
        {
        }
    }
}

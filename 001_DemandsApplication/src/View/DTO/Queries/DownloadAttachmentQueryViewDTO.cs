/*
 * Attachment download query naming the attachment plus the chosen, forced and available download
 * modes and a preview extension; the mode set starts empty.
 */
namespace Demands.Application.View.DTO.Queries;

public class DownloadAttachmentQueryViewDTO : DocumentQueryViewDTO
{
    public Guid AttachmentId { get; set; }
    public string DownloadMode { get; set; }
    public string ForcedDownloadMode { get; set; }
    public HashSet<string> AvailableDownloadModes { get; set; } = [];
    public string PreviewExtension { get; set; }
}

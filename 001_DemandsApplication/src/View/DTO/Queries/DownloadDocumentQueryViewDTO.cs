/*
 * Document download query that pairs each optional section's Add flag with a matching Can flag;
 * IsDetached is internal, so other assemblies cannot see it.
 */
namespace Demands.Application.View.DTO.Queries;

public class DownloadDocumentQueryViewDTO : DocumentQueryViewDTO
{
    public bool AddAcquaintance { get; set; }
    public bool CanAddAcquaintance { get; set; }
    public bool AddImplementation { get; set; }
    public bool CanAddImplementation { get; set; }
    public bool AddAttachments { get; set; }
    public bool CanAddAttachments { get; set; }
    public bool AddVerification { get; set; }
    public bool CanAddVerification { get; set; }
    internal bool IsDetached { get; set; }
}

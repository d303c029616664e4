namespace Demands.DTO.DocumentDetails;

/// <summary>
/// What to download: the document's print form, with the lists the caller asks to add.
/// </summary>
public class DownloadDocumentApiDTO : ApiDTO
{
    public Guid DocumentId { get; set; }

    public bool AddAcquaintance { get; set; }

    public bool AddImplementation { get; set; }

    public bool AddAttachments { get; set; }

    public bool AddVerification { get; set; }
}

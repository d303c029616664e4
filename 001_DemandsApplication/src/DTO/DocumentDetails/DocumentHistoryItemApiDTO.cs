namespace Demands.DTO.DocumentDetails;

/// <summary>
/// One step of a document's history: which command, by which profile, when.
/// </summary>
public class DocumentHistoryItemApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public DateTime Date { get; set; }

    public Guid ProfileId { get; set; }

    /// <summary>
    /// The command's type name, e.g. AcceptDocumentCommand.
    /// </summary>
    public string CommandName { get; set; }

    public Guid DocumentSnapshotId { get; set; }
}

using Demands.Application.View.DTO.User;

namespace Demands.Application.View.DTO.DocumentDetails;

/// <summary>
/// One step of a document's history as the card shows it: which command, by which profile, when.
/// </summary>
public class DocumentHistoryItemViewDTO : ViewDTO
{
    public Guid Id { get; set; }

    public DateTime Date { get; set; }

    public ProfileViewDTO Profile { get; set; }

    /// <summary>
    /// The command's type name, e.g. EditDocumentCommand.
    /// </summary>
    public string CommandName { get; set; }

    /// <summary>
    /// The step's activity text for the reader; null when no note is written for it.
    /// </summary>
    public string? SubTitle { get; set; }

    /// <summary>
    /// The snapshot of the document stored with this step.
    /// </summary>
    public Guid DocumentSnapshotId { get; set; }
}

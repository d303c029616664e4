namespace Demands.Services.Jobs;

/// <summary>
/// Rebuilds the search tokens (the index entry) of the saved document.
/// </summary>
public class DocumentTokensChangedJob(Guid documentId) : Job
{
    public Guid DocumentId { get; } = documentId;
}

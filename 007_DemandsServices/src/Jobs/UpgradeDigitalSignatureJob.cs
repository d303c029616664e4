namespace Demands.Services.Jobs;

/// <summary>
/// Upgrades the digital signatures of the document with a timestamp from the TSP server.
/// </summary>
public class UpgradeDigitalSignatureJob(Guid documentId) : Job
{
    public Guid DocumentId { get; } = documentId;
}

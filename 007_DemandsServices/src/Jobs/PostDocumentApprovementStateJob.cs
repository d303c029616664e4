using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Jobs;

/// <summary>
/// Publishes the approval state of one approvement slot as it was after the command.
/// </summary>
public class PostDocumentApprovementStateJob : Job
{
    public Document Document { get; set; }

    public Appointment? SlotOwner { get; set; }

    public ApprovementState State { get; set; }

    /// <summary>
    /// Null when the slot was started rather than signed.
    /// </summary>
    public string? Comment { get; set; }

    public DateTime Time { get; set; }
}

using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Services.Jobs;

/// <summary>
/// Publishes the document's state as it was after the command.
/// </summary>
public class PostDocumentStateJob : Job
{
    public Document Document { get; set; }

    public DocumentState State { get; set; }

    /// <summary>
    /// The command's comment (revoke, reject); null for other commands.
    /// </summary>
    public string? Comment { get; set; }

    public DateTime Time { get; set; }
}

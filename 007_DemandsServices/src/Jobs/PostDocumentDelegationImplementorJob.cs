using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Jobs;

/// <summary>
/// Publishes the implementors of the slot after its responsibles changed.
/// </summary>
public class PostDocumentDelegationImplementorJob : Job
{
    public Document Document { get; set; }

    public ImplementationSlot Slot { get; set; }
}

/*
 * Read-only preapprovement slot: its state, comment, parent preapprovement slot and owning
 * approvement slot.
 */
using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Signatures;

public interface IReadOnlyPreapprovementSlot : IReadOnlySignatureSlot, IReadOnlyEntity
{
    PreapprovementState PreapprovementState { get; }

    string Comment { get; }

    IReadOnlyPreapprovementSlot Parent { get; }

    IReadOnlyApprovementSlot ApprovementSlot { get; }
}

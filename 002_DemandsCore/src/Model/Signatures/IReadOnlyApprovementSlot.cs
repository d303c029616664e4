/*
 * Read-only approvement slot with its order and approvement state. Its delegations and
 * preapprovement slots are exposed as read-only lists of read-only views, so readers cannot change
 * either collection.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using System.Collections.Generic;

namespace Demands.Core.Model.Signatures;

public interface IReadOnlyApprovementSlot : IReadOnlySignatureSlot, IReadOnlyEntity
{
    int Order { get; }

    IReadOnlyList<IReadOnlyApprovementDelegation> Delegations { get; }

    IReadOnlyList<IReadOnlyPreapprovementSlot> Preapprovement { get; }

    ApprovementState ApprovementState { get; }
}

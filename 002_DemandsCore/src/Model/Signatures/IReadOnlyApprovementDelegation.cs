/*
 * Read-only approvement delegation. It adds a reason, an approve permission, a permission to
 * delegate on the granter's behalf, and its owning approvement slot to the base delegation fields.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Signatures;

public interface IReadOnlyApprovementDelegation : IReadOnlySignatureDelegation, IReadOnlyEntity
{
    ApprovementDelegationReason Reason { get; }
        
    bool AllowApprove { get; }

    bool AllowDelegateOnBehalfOfGranter { get; }

    IReadOnlyApprovementSlot Slot { get; }
}

/*
 * Delegation of an approval step. It records the reason, whether the delegate may approve, whether
 * it may delegate further on the granter's behalf, and the approval slot it belongs to.
 */
using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Signatures
{
    /// <summary>
    /// Делегирование подтверждения.
    /// </summary>
    public class ApprovementDelegation : SignatureDelegation, IReadOnlyApprovementDelegation
    {
        /// <summary>
        /// Причина делегирования.
        /// </summary>
        public ApprovementDelegationReason Reason { get ; set; }

        public bool AllowApprove { get; set; }
        public bool AllowDelegateOnBehalfOfGranter { get; set; }
        
        public ApprovementSlot? Slot { get; set; }
        IReadOnlyApprovementSlot? IReadOnlyApprovementDelegation.Slot => Slot;
    }
}

/*
 * Delegation of a verification slot, whose GranterDelegation can point to another verification
 * delegation, forming a chain.
 */
namespace Demands.Core.Model.Signatures
{
    public class VerificationDelegation : SignatureDelegation
    {
        public VerificationSlot Slot { get; set; } = null!;
        
        /// <summary>
        /// Делегирование не директором.
        /// </summary>
        public VerificationDelegation? GranterDelegation { get; set; }
    }
}

#nullable enable

namespace Demands.Core.Model.Signatures
{
    /// <summary>
    /// Verification slot, optionally tied to the execution slot it checks.
    /// </summary>
    public class VerificationSlot : SignatureSlot
    {
        /// <summary>
        /// Слот исполнения.
        /// </summary>
        public ImplementationSlot? ImplementationSlot { get; set; }

        /// <summary>
        /// Состояние проверки.
        /// </summary>
        public VerificationState VerificationState { get; set; }

        /// <summary>
        /// Делегирования.
        /// </summary>
        public List<VerificationDelegation> Delegations { get; set; } = new();
    }
}

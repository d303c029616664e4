using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Signatures
{
    /// <summary>
    /// Слот ознакомления.
    /// </summary>
    public class AcquaintanceSlot : SignatureSlot, IReadOnlyAcquaintanceSlot
    {
        /// <summary>
        /// Состояние ознакомления.
        /// </summary>
        public AcquaintanceState AcquaintanceState { get; set; }

        /// <summary>
        /// Отправитель.
        /// </summary>
        public Appointment? Sender { get; internal set; }
        
        /// <summary>
        /// Комментарий.
        /// </summary>
        public string? Comment { get; internal set; }
        
        /// <summary>
        /// Родительский слот.
        /// </summary>
        public ApprovementSlot ParentSlot { get; internal set; } = null!;
        /// <summary>
        /// Explicit implementation so read-only consumers see the parent slot through its read-only
        /// interface without a second property.
        /// </summary>
        IReadOnlyApprovementSlot IReadOnlyAcquaintanceSlot.ParentSlot => ParentSlot;
    }
}

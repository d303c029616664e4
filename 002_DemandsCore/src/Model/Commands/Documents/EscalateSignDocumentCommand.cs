using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
    /// <summary>
    /// Escalates signing of an approvement slot to another signer, recording the new delegation.
    /// </summary>
    public class EscalateSignDocumentCommand : DocumentCommand
    {
        /// <inheritdoc />
        public ApprovementSlot Slot { get; set; }

        /// <summary>
        /// Подписант для делегирования.
        /// </summary>
        public Appointment Signer { get; set; }

        /// <summary>
        /// Текст комментария.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Новое делегирование подписи.
        /// </summary>
        public ApprovementDelegation NewDelegation { get; set; }
    }
}

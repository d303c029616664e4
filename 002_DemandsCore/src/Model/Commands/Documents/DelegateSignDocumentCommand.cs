using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
    /// <summary>
    /// Delegates signing of an approvement slot to another signer. NewDelegation holds the
    /// delegation that results.
    /// </summary>
    public sealed class DelegateSignDocumentCommand : DocumentCommand
    {
        /// <inheritdoc />
        public ApprovementSlot Slot { get; set; }

        /// <summary>
        /// Подписант для делегирования.
        /// </summary>
        public Appointment Signer { get; set; }

        /// <summary>
        /// Разрешить делегировать от чужого имени.
        /// </summary>
        public bool AllowDelegateOnBehalfOfGranter { get; set; }

        // Результат.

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

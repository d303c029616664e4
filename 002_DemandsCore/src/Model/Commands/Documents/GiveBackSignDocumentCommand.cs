using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
    /// <summary>
    /// Hands a delegated signature back, recording the delegation that was returned.
    /// </summary>
    public sealed class GiveBackSignDocumentCommand : DocumentCommand
    {
        /// <inheritdoc />
        public ApprovementSlot Slot { get; set; }

        /// <summary>
        /// Комментарий к действию.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Отозванное делегирование подписи.
        /// </summary>
        public ApprovementDelegation ReturnedDelegation { get; set; }
    }
}

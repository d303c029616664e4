/*
 * Carries the implementation slot, the requested implementation delegation and a comment for
 * rejecting a deadline postponement, on top of the base command data.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
    public class RejectDeadlinePostponementDocumentCommand : DocumentCommand
    {
        /// <inheritdoc cref="IdentifiedObject" />
        public ImplementationSlot ImplementationSlot { get; set; }

        /// <summary>
        /// Запрашиваемая делегированность.
        /// </summary>
        public ImplementationDelegation ImplementationDelegation { get; set; }

        /// <inheritdoc cref="DocumentHistoryItem"/> 
        public string Comment { get; set; }
    }
}

/*
 * Carries the implementation slot, its delegation and a report comment for returning a delegated
 * implementation to work.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
    public sealed class ReturnToWorkResponsibilityDocumentCommand : DocumentCommand
    {
        /// <inheritdoc />
        public ImplementationSlot Slot { get; set; }

        /// <inheritdoc />
        public ImplementationDelegation Delegation { get; set; }

        /// <summary>
        /// Текст отчета об исполнении.
        /// </summary>
        public string Comment { get; set; }
    }
}

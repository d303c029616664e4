/*
 * Carries an implementation slot, its delegation and a report comment. It implements
 * IAutoImplementDocumentCommand and IEndImplementationCommand, but has no list of removed
 * delegations.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{

    public class RefuseToImplementResponsibilityDocumentCommand : DocumentCommand, 
        IAutoImplementDocumentCommand,
        IEndImplementationCommand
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

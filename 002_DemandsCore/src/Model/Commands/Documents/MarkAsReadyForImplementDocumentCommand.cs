/*
 * Carries an implementation slot, its delegation, a comment and the delegations removed along the
 * way. It implements IAutoImplementDocumentCommand and IEndImplementationCommand.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using System.Collections.Generic;

namespace Demands.Core.Model.Commands.Documents
{
    public sealed class MarkAsReadyForImplementDocumentCommand : DocumentCommand, 
        IAutoImplementDocumentCommand,
        IEndImplementationCommand
    {
        public MarkAsReadyForImplementDocumentCommand() : base()
        {
            // RemovedDelegations starts empty so a handler can append each delegation it removes.
            this.RemovedDelegations = new List<ImplementationDelegation>();
        }

        /// <inheritdoc />
        public ImplementationSlot Slot { get; set; }

        /// <inheritdoc />
        public ImplementationDelegation Delegation { get; set; }

        /// <summary>
        /// Текст комментария.
        /// </summary>
        public string Comment { get; set; }

        /// <inheritdoc />
        public List<ImplementationDelegation> RemovedDelegations { get; set; }
    }
}

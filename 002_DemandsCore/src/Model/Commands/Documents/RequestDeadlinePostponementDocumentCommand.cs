/*
 * Carries the implementation slot, the delegation, the requested new deadline and a comment for a
 * deadline postponement request.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using System;

namespace Demands.Core.Model.Commands.Documents
{
    public class RequestDeadlinePostponementDocumentCommand : DocumentCommand
    {
        /// <inheritdoc cref="IdentifiedObject" />
        public ImplementationSlot ImplementationSlot { get; set; }

        /// <inheritdoc cref="IdentifiedObject" />
        public ImplementationDelegation ImplementationDelegation { get; set; }

        /// <inheritdoc cref="DocumentHistoryItem" />
        public DateTime NewDeadline { get; set; }
        
        /// <inheritdoc cref="DocumentHistoryItem"/> 
        public string Comment { get; set; }
    }
}

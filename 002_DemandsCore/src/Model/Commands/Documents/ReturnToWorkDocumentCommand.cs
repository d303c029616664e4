/*
 * Carries the implementation slot and comment for returning work to implementation, alongside the
 * base command data.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
    public sealed class ReturnToWorkDocumentCommand : DocumentCommand
    {
        /// <inheritdoc cref="IdentifiedObject" />
        public ImplementationSlot Slot { get; set; }

        /// <inheritdoc cref="DocumentHistoryItem"/> 
        public string Comment { get; set; }
    }
}

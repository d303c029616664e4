/*
 * Carries the empowerment slot and a comment for finishing coordination, alongside the document,
 * history item and profile from the base command.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
    public class FinishCoordinationDocumentCommand : DocumentCommand
    {
        /// <inheritdoc cref="IdentifiedObject" />
        public EmpowermentSlot Slot { get; set; }

        /// <inheritdoc cref="DocumentHistoryItem"/> 
        public string Comment { get; set; }
    }
}

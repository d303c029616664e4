/*
 * Carries the empowerment slot and a comment for returning a document to coordination, on top of
 * the base command data.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
    public class BackToCoordinationDocumentCommand : DocumentCommand
    {
        /// <inheritdoc cref="IdentifiedObject" />
        public EmpowermentSlot Slot { get; set; }

        /// <inheritdoc cref="DocumentHistoryItem"/> 
        public string Comment { get; set; }
    }
}

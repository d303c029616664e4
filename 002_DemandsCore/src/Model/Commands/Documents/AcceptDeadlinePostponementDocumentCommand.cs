/*
 * Carries the data for accepting a deadline postponement. It holds the implementation slot, the
 * implementation delegation and a comment, alongside the document, history item and profile
 * inherited from DocumentCommand.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
    public class AcceptDeadlinePostponementDocumentCommand : DocumentCommand
    {
        /// <summary>
        /// Слот исполнения.
        /// </summary>
        public ImplementationSlot ImplementationSlot { get; set; }

        /// <summary>
        /// Делегирование исполнения.
        /// </summary>
        public ImplementationDelegation ImplementationDelegation { get; set; }

        /// <summary>
        /// Текст комментария.
        /// </summary>
        public string Comment { get; set; }
    }
}

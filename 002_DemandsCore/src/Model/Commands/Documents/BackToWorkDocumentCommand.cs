/*
 * Carries an implementation slot and a comment, plus a list of revoked implementation slots.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using System.Collections.Generic;

namespace Demands.Core.Model.Commands.Documents
{
    public class BackToWorkDocumentCommand : DocumentCommand
    {
        public BackToWorkDocumentCommand()
        {
            // RevokedSlots starts empty so handlers can append to it, while Slot and Comment stay
            // null until set.
            this.RevokedSlots = new List<ImplementationSlot>();
        }

        /// <inheritdoc cref="IdentifiedObject" />
        public ImplementationSlot Slot { get; set; }

        /// <inheritdoc cref="DocumentHistoryItem"/> 
        public string Comment { get; set; }

        /// <summary>
        /// Список отозванных слотов исполнения.
        /// </summary>
        public List<ImplementationSlot> RevokedSlots { get; set; }
    }
}

/*
 * Carries an implementation report: the slot, the comment, and the implementation and verification
 * slots to start. It implements the interfaces for starting implementation, ending implementation
 * and starting verification.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using System.Collections.Generic;

namespace Demands.Core.Model.Commands.Documents
{

    public sealed class ImplementDocumentCommand : DocumentCommand, 
        IStartImplementationCommand, 
        IEndImplementationCommand,
        IStartVerificationCommand
    {
        public ImplementDocumentCommand() : base()
        {
            this.StartedImplementationSlots = new List<ImplementationSlot>();
            // StartedVerificationSlots has only a getter, so this list is the one it will always
            // return. Callers can add to it or remove from it, but cannot replace it.
            this.StartedVerificationSlots = new List<VerificationSlot>();
        }

        /// <inheritdoc />
        public ImplementationSlot Slot { get; set; }

        /// <summary>
        /// Текст отчета об исполнении.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Список запускаемых слотов исполнения.
        /// </summary>
        public List<ImplementationSlot> StartedImplementationSlots { get; set; }

        /// <inheritdoc />
        public List<VerificationSlot> StartedVerificationSlots { get; }

    }
}

/*
 * Carries a refusal to implement: the slot, a report comment and the implementation slots to
 * start. It implements both IStartImplementationCommand and IEndImplementationCommand.
 */
using Demands.Core.Model.Signatures;
using System.Collections.Generic;

namespace Demands.Core.Model.Commands.Documents
{
    public sealed class RefuseToImplementDocumentCommand : DocumentCommand, 
        IStartImplementationCommand,
        IEndImplementationCommand
    {
        public RefuseToImplementDocumentCommand() : base()
        {
            // StartedImplementationSlots starts empty so handlers can append to it.
            this.StartedImplementationSlots = new List<ImplementationSlot>();
        }

        /// <inheritdoc />
        public ImplementationSlot Slot { get; set; }

        /// <summary>
        /// Текст отчета об исполнении.
        /// </summary>
        public string Comment { get; set; }

        public List<ImplementationSlot> StartedImplementationSlots { get; set; }
    }
}

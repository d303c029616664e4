/*
 * Carries a refusal on an approvement slot with a comment for the author. It also carries the
 * approvement and implementation slots to start, which it exposes through the approvement and
 * implementation interfaces it implements.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using System.Collections.Generic;

namespace Demands.Core.Model.Commands.Documents
{
    public sealed class RefuseToApproveDocumentCommand : DocumentCommand, 
        IApprovementCommand, 
        IStartApprovementCommand, 
        IStartImplementationCommand, 
        IEndApprovementCommand
    {
        public RefuseToApproveDocumentCommand() : base()
        {
            // Both start lists are created empty, so handlers can append slots without null
            // checks.
            this.StartedApprovementSlots = new List<ApprovementSlot>();
            this.StartedImplementationSlots = new List<ImplementationSlot>();
        }

        /// <inheritdoc />
        public ApprovementSlot Slot { get; set; }

        /// <summary>
        /// Результат.
        /// Комментарий для автора.
        /// </summary>
        public string Comment { get; set; }

        public List<ApprovementSlot> StartedApprovementSlots { get; set; }

        public List<ImplementationSlot> StartedImplementationSlots { get; set; }
    }
}

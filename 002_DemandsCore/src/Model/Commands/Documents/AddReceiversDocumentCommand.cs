/*
 * Carries the appointments being added as receivers, together with approvement slots for the
 * document. It implements IStartApprovementCommand, and StartedApprovementSlots is where the slots
 * to start are listed.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using System.Collections.Generic;

namespace Demands.Core.Model.Commands.Documents
{
    public class AddReceiversDocumentCommand : DocumentCommand, IStartApprovementCommand
    {
        public AddReceiversDocumentCommand() : base()
        {
            this.Receivers = new List<Appointment>();
            // New slots and started slots are kept in separate lists, so a slot can be created
            // without being started. The constructor creates all three lists empty.
            this.NewApprovementSlots = new List<ApprovementSlot>();
            this.StartedApprovementSlots = new List<ApprovementSlot>();
        }

        /// <summary>
        /// Список получателей.
        /// </summary>
        public List<Appointment> Receivers { get; set; }

        /// <summary>
        /// Список новых слотов обработки.
        /// </summary>
        public List<ApprovementSlot> NewApprovementSlots { get; set; }

        /// <summary>
        /// Список запускаемых слотов обработки.
        /// </summary>
        public List<ApprovementSlot> StartedApprovementSlots { get; set; }
    }
}

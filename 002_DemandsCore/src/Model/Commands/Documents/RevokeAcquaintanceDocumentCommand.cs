/*
 * Carries the appointments whose acquaintance is being revoked and the acquaintance slots revoked
 * for them.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using System.Collections.Generic;
namespace Demands.Core.Model.Commands.Documents
{
    public class RevokeAcquaintanceDocumentCommand : DocumentCommand
    {
        public RevokeAcquaintanceDocumentCommand() : base()
        {
            // Both lists start empty so a handler can fill them while it processes the command.
            this.AcquaintanceAppointments = new List<Appointment>();
            this.RevokedSlots = new List<AcquaintanceSlot>();
        }

        public List<Appointment> AcquaintanceAppointments { get; set; }

        public List<AcquaintanceSlot> RevokedSlots { get; set; }
    }
}

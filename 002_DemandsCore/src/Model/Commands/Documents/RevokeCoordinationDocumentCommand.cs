/*
 * Carries the coordinators whose coordination is being revoked and the empowerment slots revoked
 * for them.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using System.Collections.Generic;

namespace Demands.Core.Model.Commands.Documents
{
    public class RevokeCoordinationDocumentCommand : DocumentCommand
    {
        public RevokeCoordinationDocumentCommand() : base()
        {
            // Both lists start empty so a handler can append coordinators and slots.
            this.Coordinators = new List<Appointment>();
            this.RevokedSlots = new List<EmpowermentSlot>();
        }

        public List<Appointment> Coordinators { get; set; }

        public List<EmpowermentSlot> RevokedSlots { get; set; }
    }
}

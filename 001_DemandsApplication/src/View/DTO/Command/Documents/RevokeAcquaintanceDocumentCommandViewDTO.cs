/*
 * Revokes acquaintance. It lists the appointments involved and the acquaintance slots being
 * revoked. The constructor creates both lists empty, so a request naming none still has non-null
 * collections.
 */
using System.Collections.Generic;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class RevokeAcquaintanceDocumentCommandViewDTO : DocumentCommandViewDTO<RevokeAcquaintanceDocumentCommand>
    {
        public RevokeAcquaintanceDocumentCommandViewDTO()
        {
            AcquaintanceAppointments = new List<AppointmentViewDTO>();
            RevokedSlots = new List<AcquaintanceSlotViewDTO>();
        }

        public List<AppointmentViewDTO> AcquaintanceAppointments { get; set; }
        public List<AcquaintanceSlotViewDTO> RevokedSlots { get; set; }
    }
}

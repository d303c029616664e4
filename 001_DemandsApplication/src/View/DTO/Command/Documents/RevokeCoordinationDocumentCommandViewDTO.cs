/*
 * Revokes coordination. It lists the coordinator appointments and the empowerment slots being
 * revoked. The constructor creates both lists empty so that neither is null by default.
 */
using System.Collections.Generic;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class RevokeCoordinationDocumentCommandViewDTO : DocumentCommandViewDTO<RevokeCoordinationDocumentCommand>
    {
        public RevokeCoordinationDocumentCommandViewDTO()
        {
            Coordinators = new List<AppointmentViewDTO>();
            RevokedSlots = new List<EmpowermentSlotViewDTO>();
        }

        public List<AppointmentViewDTO> Coordinators { get; set; }
        public List<EmpowermentSlotViewDTO> RevokedSlots { get; set; }
    }
}

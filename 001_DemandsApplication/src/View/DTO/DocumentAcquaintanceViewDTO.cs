/*
 * Describes one acquaintance entry on a document: the appointment and org unit, a subordinate
 * flag, and a responsible taken from the set-responsibles command DTO's nested type.
 */
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.Employees;

namespace Demands.Application.View.DTO
{
    public class DocumentAcquaintanceViewDTO : ViewDTO
    {
        public AppointmentViewDTO Appointment { get; set; }

        public OrgUnitViewDTO OrgUnit { get; set; }

        public bool IsSubordinate { get; set; }

        public SetResponsiblesDocumentCommandViewDTO.ResponsibleViewDTO Responsible { get; set; }
    }
}

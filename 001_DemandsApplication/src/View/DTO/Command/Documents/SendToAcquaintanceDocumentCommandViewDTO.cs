/*
 * Send-to-acquaintance form. It holds an approvement slot, target appointments and org units, a
 * comment with suggested comment texts, and three nested command forms: set responsibles, set
 * oneself as implementor, and implement.
 */
using System.Collections.Generic;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public sealed class SendToAcquaintanceDocumentCommandViewDTO : DocumentCommandViewDTO<SendToAcquaintanceDocumentCommand>, IHaveComment
    {
        /// <summary>
        /// Only AcquaintanceAppointments and SuggestedComments are preset to empty lists.
        /// AcquaintanceOrgUnits, Slot and the three nested command forms stay null until assigned.
        /// </summary>
        public SendToAcquaintanceDocumentCommandViewDTO()
        {
            AcquaintanceAppointments = new List<AppointmentViewDTO>();
            SuggestedComments = new List<string>();
        }
        
        public ApprovementSlotViewDTO Slot { get; set; }
        
        public List<AppointmentViewDTO> AcquaintanceAppointments { get; set; }

        public List<OrgUnitViewDTO> AcquaintanceOrgUnits { get; set; }
        
        public string Comment { get; set; }
        
        public List<string> SuggestedComments { get; set; }
        
        public SetResponsiblesDocumentCommandViewDTO SetResponsiblesCommand { get; set; }
        
        public SetOneselfImplementorDocumentCommandViewDTO SetOneselfImplementorCommand { get; set; }

        public ImplementDocumentCommandViewDTO ImplementCommand { get; set; }
    }
}

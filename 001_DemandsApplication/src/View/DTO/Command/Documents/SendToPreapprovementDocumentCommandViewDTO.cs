/*
 * Sends an approvement slot to preapprovement with a list of preapprovers. The constructor creates
 * that list empty so it is not null.
 */
using System.Collections.Generic;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class SendToPreapprovementDocumentCommandViewDTO : DocumentCommandViewDTO<SendToPreapprovementDocumentCommand>
    {
        public SendToPreapprovementDocumentCommandViewDTO()
        {
            Preapprovers = new List<PreapproverViewDTO>();
        }
        
        public ApprovementSlotViewDTO ApprovementSlot { get; set; }
        public List<PreapproverViewDTO> Preapprovers { get; set; }

        /// <summary>
        /// Per-preapprover entry that pairs an appointment with its own comment, so each
        /// preapprover can receive different text.
        /// </summary>
        public class PreapproverViewDTO
        {
            public AppointmentViewDTO Appointment { get; set; }
            public string Comment { get; set; }
        }
    }
}

/*
 * Input for escalating a signature: the approvement slot being escalated, the appointment chosen
 * as signer, and the comment that IHaveComment exposes.
 */
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class EscalateSignDocumentCommandViewDTO : DocumentCommandViewDTO<EscalateSignDocumentCommand>, IHaveComment
    {
        public ApprovementSlotViewDTO Slot { get; set; }
        
        public AppointmentViewDTO Signer { get; set; }

        public string Comment { get; set; }
    }
}

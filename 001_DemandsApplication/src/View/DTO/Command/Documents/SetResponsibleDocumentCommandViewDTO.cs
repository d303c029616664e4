/*
 * Assigns a responsible appointment to an implementation slot, with a comment and a nullable
 * deadline. Three booleans, false unless set, carry the AllowImplement,
 * AllowDelegateOnBehalfOfGranter and AllowAssignOneself choices sent with the command.
 */
using System;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class SetResponsibleDocumentCommandViewDTO : DocumentCommandViewDTO<SetResponsibleDocumentCommand>, IHaveComment
    {
        public ImplementationSlotViewDTO Slot { get; set; }
        
        public AppointmentViewDTO Responsible { get; set; }

        public bool AllowImplement { get; set; }
        
        public bool AllowDelegateOnBehalfOfGranter { get; set; }
        
        public string Comment { get; set; }
        
        public DateTime? Deadline { get; set; }
        
        public bool AllowAssignOneself { get; set; }
    }
}

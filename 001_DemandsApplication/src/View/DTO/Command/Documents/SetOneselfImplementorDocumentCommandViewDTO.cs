/*
 * Sets oneself as implementor with a comment and a nullable deadline. It nests forms for the
 * acquaintance-with and set-responsibles commands, and neither nested form is created by default.
 */
using System;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class SetOneselfImplementorDocumentCommandViewDTO : DocumentCommandViewDTO<SetOneselfImplementorDocumentCommand>, IHaveComment
    {
        public string Comment { get; set; }

        public DateTime? Deadline { get; set; }

        public AcquaintanceWithDocumentCommandViewDTO AcquaintanceWithCommand { get; set; }
        
        public SetResponsiblesDocumentCommandViewDTO SetResponsiblesCommand { get; set; }
    }
}

/*
 * Generic base for implementation-setting commands, restricted to
 * SetImplementationBaseDocumentCommand. It holds the edited implementation tasks in a list that
 * starts empty.
 */
using System.Collections.Generic;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class SetImplementationBaseDocumentCommandViewDTO<TCommand> : DocumentCommandViewDTO<TCommand>
        where TCommand : SetImplementationBaseDocumentCommand
    {
        public List<ImplementationTaskEditViewDTO> ImplementationTasks { get; set; } = new List<ImplementationTaskEditViewDTO>();
    }
}

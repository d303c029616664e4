/*
 * Generic base for send-to-approvement commands, restricted to
 * SendToApprovementBaseDocumentCommand, that nests the document edit form as EditCommand.
 */
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class SendToApprovementBaseDocumentCommandViewDTO<TCommand> : DocumentCommandViewDTO<TCommand>
        where TCommand : SendToApprovementBaseDocumentCommand
    {
        public EditDocumentCommandViewDTO EditCommand { get; set; }
    }
}

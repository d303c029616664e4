/*
 * Shared base for save-style commands, constrained to SaveBaseDocumentCommand, that nests the full
 * edit form as EditCommand.
 */
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class SaveBaseDocumentCommandViewDTO<TCommand> : DocumentCommandViewDTO<TCommand>
        where TCommand : SaveBaseDocumentCommand
    {
        public EditDocumentCommandViewDTO EditCommand { get; set; }
    }
}

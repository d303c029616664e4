/*
 * Provides the common run of send-to-approval handlers: apply the optional edit command, call a
 * hook, then build and execute the send command from the view DTO against the loaded document.
 * Unlike the save pipeline, ExecuteAsync stays overridable, so derived handlers can wrap it with
 * extra steps before and after.
 */
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Services;
using System.ComponentModel.DataAnnotations;

namespace Demands.Application.View.CommandHandlers
{
    public abstract class SendToApprovementBaseDocumentCommandViewHandler<TCommand, TCommandViewDTO, TDocument> : DocumentCommandViewHandler<TCommand, TCommandViewDTO, TDocument>
        where TCommand : SendToApprovementBaseDocumentCommand
        where TCommandViewDTO : SendToApprovementBaseDocumentCommandViewDTO<TCommand>, new()
        where TDocument : Document
    {
        protected override async Task ExecuteAsync(TCommandViewDTO viewDTO, TDocument document, CancellationToken ct)
        {
            if (viewDTO.EditCommand != null)
            {
                var editCommand = viewDTO.EditCommand.FromViewDTO(document);
                await DocumentService.ExecuteCommand(editCommand);
            }

            // Runs after any edit and before the send command. The default does nothing, and
            // overrides can add steps at this point.
            await OnBeforeExecuteAsync(viewDTO, document);


            var sendCommand = viewDTO.FromViewDTO(document);
            await DocumentService.ExecuteCommand(sendCommand);
        }

        protected virtual Task OnBeforeExecuteAsync(TCommandViewDTO viewDTO, TDocument document)
        {
            return Task.CompletedTask;
        }

        protected SendToApprovementBaseDocumentCommandViewHandler(IUserService userService, IDocumentService documentService) : base(userService, documentService)
        {
        }
    }
}

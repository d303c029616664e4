/*
 * Saves a document from its view DTO as a fixed sequence: an optional edit command, a hook for
 * subclasses, the save command itself, and then, when the document has a linked request, a
 * set-request command on that request. ExecuteAsync is sealed, so derived handlers can add work
 * only through OnBeforeExecuteAsync, which runs after the edit and before the save.
 */
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services;
using System.ComponentModel.DataAnnotations;

namespace Demands.Application.View.CommandHandlers
{
    public class SaveBaseDocumentCommandViewHandler<TCommand, TCommandViewDTO, TDocument> : DocumentCommandViewHandler<TCommand, TCommandViewDTO, TDocument>
        where
        TCommand : SaveBaseDocumentCommand
        where TCommandViewDTO : SaveBaseDocumentCommandViewDTO<TCommand>, new()
        where TDocument : Document
    {
        protected sealed override async Task ExecuteAsync(TCommandViewDTO viewDTO, TDocument document, CancellationToken ct)
        {
            if (viewDTO.EditCommand != null)
            {
                var editCommand = viewDTO.EditCommand.FromViewDTO(document);
                await DocumentService.ExecuteCommand(editCommand);
            }

            await OnBeforeExecuteAsync(viewDTO, document);

            var registerCommand = viewDTO.FromViewDTO(document);
            await DocumentService.ExecuteCommand(registerCommand);

            if (document.Request != null)
            {
                // Runs inside a transaction keyed on the request's id and reloads the request
                // bypassing the cache, so the link is made against its current state.
                await DocumentService.ExecuteTransaction(document.Request.Id, async () =>
                {
                    var requestDocument = await DocumentService.GetBypassCache(document.Request.Id);

                    var setRequestCommands = DocumentService.GetCommandsBlanksFor<SetRequestDocumentCommand>(document, User.Profile);
                    // Picks the blank whose delegation matches the save command's; First throws if
                    // no blank has it, which fails the whole step.
                    var setRequestDocumentCommand = setRequestCommands.First(x => x.CommandDelegation == registerCommand.CommandDelegation);

                    setRequestDocumentCommand.Request = requestDocument;
                    await DocumentService.ExecuteCommand(setRequestDocumentCommand);

                    return requestDocument;
                });
            }
        }

        protected virtual Task OnBeforeExecuteAsync(TCommandViewDTO viewDTO, TDocument document)
        {
            return Task.CompletedTask;
        }

        public SaveBaseDocumentCommandViewHandler(IUserService userService, IDocumentService documentService) : base(userService, documentService)
        {
        }
    }
}

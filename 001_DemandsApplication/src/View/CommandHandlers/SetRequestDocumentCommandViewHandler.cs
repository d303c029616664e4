/*
 * Sets a request on a document by converting the view DTO to a command and executing it inside a
 * DocumentService transaction keyed by the request's id.
 */
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.Exceptions;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Application.View.CommandHandlers
{
    public class SetRequestDocumentCommandViewHandler : DocumentCommandViewHandler<SetRequestDocumentCommand, SetRequestDocumentCommandViewDTO>
    {

        protected override async Task ExecuteAsync(SetRequestDocumentCommandViewDTO viewDTO, Document document, CancellationToken ct)
        {
            var setRequestCommand = viewDTO.FromViewDTO<SetRequestDocumentCommand>(document);

            // The request is loaded inside the callback with GetBypassCache. If it is missing,
            // DocumentNotFoundException is raised before the command runs, so the command never
            // executes with a null Request.
            await DocumentService.ExecuteTransaction(viewDTO.Request.Id, async () =>
            {
                var request = await DocumentService.GetBypassCache(viewDTO.Request.Id);

                if (request == null) 
                {
                    throw new DocumentNotFoundException();
                }

                setRequestCommand.Request = request;

                await DocumentService.ExecuteCommand(setRequestCommand);

                // The loaded request is the callback's result handed back to ExecuteTransaction.
                return request;
            });
        }


        public SetRequestDocumentCommandViewHandler(IUserService userService, IDocumentService documentService) : base(userService, documentService)
        {
        }
    }
}

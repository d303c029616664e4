/*
 * Handles the command that marks a document as implemented; the non-generic class fixes the DTO to
 * ImplementDocumentCommandViewDTO and the document to Document. Filling a draft offers an optional
 * nested attach-scanned command and a title. On execution the command is rebuilt from the DTO, and
 * any attach-scanned command the client sent runs before the implement command.
 */
using Demands.Application.View.DTO;
using System;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Application.View.CommandHandlers
{
    public class ImplementDocumentCommandViewHandler :
        ImplementDocumentCommandViewHandler<ImplementDocumentCommandViewDTO, Document>
    {
        public ImplementDocumentCommandViewHandler(IUserService userService, IDocumentService documentService) :
            base(userService, documentService) { }
    }
    
    public class ImplementDocumentCommandViewHandler<TImplementCommandViewDTO, TDocument> :
        DocumentCommandViewHandler<ImplementDocumentCommand, TImplementCommandViewDTO, TDocument>
        where TImplementCommandViewDTO : ImplementDocumentCommandViewDTO, new()
        where TDocument : Document
    {
        protected override void FillDraft(TImplementCommandViewDTO draft, ImplementDocumentCommand command)
        {
            // The null-conditional leaves AttachScannedDocumentCommand null when no nested command
            // is produced, so the client gets no attach step.
            var attachScannedCommand = command.CreateNestedCommand2<AttachScannedDocumentCommand>(null);
            draft.AttachScannedDocumentCommand = attachScannedCommand?.ToViewDTO<AttachScannedDocumentCommandViewDTO>();
            draft.CommandTitle = GetTitle(command);
        }
        
        /// <summary>
        /// Sealed so subclasses customise through the overload that also receives the rebuilt
        /// command.
        /// </summary>
        protected sealed override async Task ExecuteAsync(TImplementCommandViewDTO viewDTO, TDocument document, 
            CancellationToken ct)
        {
            var command = viewDTO.FromViewDTO<ImplementDocumentCommand>(document);
            await ExecuteAsync(viewDTO, command, document);
        }
        
        protected virtual async Task ExecuteAsync(TImplementCommandViewDTO viewDTO, ImplementDocumentCommand command,
            TDocument document)
        {
            // The scan is attached first, so it is on the document before the implement command
            // executes.
            if (viewDTO.AttachScannedDocumentCommand != null)
            {
                var attachScannedCommand = viewDTO.AttachScannedDocumentCommand.FromViewDTO(document);

                await DocumentService.ExecuteCommand(attachScannedCommand);
            }

            await DocumentService.ExecuteCommand(command);
        }

        private string GetTitle(ImplementDocumentCommand command)
        {
            // A task slot or any non-Errand document gets one label; Errand documents get the same
            // label with a different word ending.
            if (command.Slot?.Task != null)
                return "Отметить как выполненную";

            return command.Document is Errand 
                ? "Отметить как выполненное" 
                : "Отметить как выполненную";
        }

        public ImplementDocumentCommandViewHandler(IUserService userService, IDocumentService documentService) :
            base(userService, documentService) { }
    }
}

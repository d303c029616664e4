/*
 * Handles the command that marks a document ready for implementation; the non-generic class fixes
 * the DTO and document types. An attach-scanned step is offered in the draft only when the
 * command's delegation auto-implements. On execution the command is rebuilt from the DTO, and any
 * attach-scanned command the client sent runs before the main command.
 */
using Demands.Application.View.DTO;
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
    public class MarkAsReadyForImplementDocumentCommandViewHandler :
        MarkAsReadyForImplementDocumentCommandViewHandler<MarkAsReadyForImplementDocumentCommandViewDTO, Document>
    {
        public MarkAsReadyForImplementDocumentCommandViewHandler(IUserService userService, IDocumentService documentService) :
            base(userService, documentService) { }
    }

    public class
        MarkAsReadyForImplementDocumentCommandViewHandler<TMarkAsReadyForImplementCommandViewDTO, TDocument> : DocumentCommandViewHandler
        <MarkAsReadyForImplementDocumentCommand, TMarkAsReadyForImplementCommandViewDTO, TDocument>
            where TMarkAsReadyForImplementCommandViewDTO : MarkAsReadyForImplementDocumentCommandViewDTO, new()
            where TDocument : Document
    {
        protected override void FillDraft(TMarkAsReadyForImplementCommandViewDTO draft,
            MarkAsReadyForImplementDocumentCommand command)
        {
            // The property stays null unless GetAttachScanned produces a nested command.
            draft.AttachScannedDocumentOrderCommand = GetAttachScanned(command);
        }

        /// <summary>
        /// Sealed so subclasses extend behaviour through the overload that receives the rebuilt
        /// command.
        /// </summary>
        protected sealed override async Task ExecuteAsync(TMarkAsReadyForImplementCommandViewDTO viewDTO,
            TDocument document, CancellationToken ct)
        {
            var command = viewDTO.FromViewDTO<MarkAsReadyForImplementDocumentCommand>(document);
            await ExecuteAsync(viewDTO, command, document);
        }

        protected virtual async Task ExecuteAsync(TMarkAsReadyForImplementCommandViewDTO viewDTO,
            MarkAsReadyForImplementDocumentCommand command, TDocument document)
        {
            // The scan is attached before the mark-as-ready command, so both run in that order
            // within one call.
            if (viewDTO.AttachScannedDocumentOrderCommand != null)
            {
                var attachScannedCommand = viewDTO.AttachScannedDocumentOrderCommand.FromViewDTO(document);

                await DocumentService.ExecuteCommand(attachScannedCommand);
            }

            await DocumentService.ExecuteCommand(command);
        }

        private AttachScannedDocumentCommandViewDTO GetAttachScanned(MarkAsReadyForImplementDocumentCommand command)
        {
            // Without AutoImplement on the delegation no nested attach command is created, and the
            // DTO gets null.
            if (!command.Delegation.AutoImplement)
                return null;
            
            // The null-conditional turns a missing nested command into a null DTO.
            var attachScannedCommand = command.CreateNestedCommand2<AttachScannedDocumentCommand>(null);
            return attachScannedCommand?.ToViewDTO<AttachScannedDocumentCommandViewDTO>();
        }

        public MarkAsReadyForImplementDocumentCommandViewHandler(IUserService userService, IDocumentService documentService) :
            base(userService, documentService) { }
    }
}

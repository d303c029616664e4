/*
 * Sends a document to approval, optionally creating it first, and then ties it to its request
 * document. GetDocumentAsync loads or creates the target when a create command is present.
 * ExecuteAsync runs that create command and delegates the edit and send steps to the base handler.
 * It then either records the request on this document or records this document as the answer on
 * the request.
 */
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Types;
using System.ComponentModel.DataAnnotations;

namespace Demands.Application.View.CommandHandlers
{
    public class SendToApprovementDocumentCommandViewHandler : SendToApprovementDocumentCommandViewHandler<Document>
    {
        public SendToApprovementDocumentCommandViewHandler(IUserService userService, IDocumentService documentService, IDocumentTypeProvider documentTypeProvider)
            : base(userService, documentService, documentTypeProvider)
        {
        }
    }

    public abstract class SendToApprovementDocumentCommandViewHandler<TDocument> : SendToApprovementBaseDocumentCommandViewHandler<SendToApprovementDocumentCommand, SendToApprovementDocumentCommandViewDTO, TDocument> where TDocument : Document
    {
        private readonly IDocumentTypeProvider _documentTypeProvider;

        protected override async Task ExecuteAsync(SendToApprovementDocumentCommandViewDTO viewDTO, TDocument document, CancellationToken ct)
        {
            if (viewDTO.CreateCommand != null)
            {
                var createCommand = viewDTO.CreateCommand.FromViewDTO(document);
                await DocumentService.ExecuteCommand(createCommand);
            }

            // Runs only after the create command, so the base edit and send steps see the document
            // as created.
            await base.ExecuteAsync(viewDTO, document, ct);

            if (document.Request != null)
            {
                var requestDocument = await DocumentService.GetBypassCache(document.Request.Id);
                // The profile used for the linking commands comes from the request document for
                // the user's aggregated profile, not from the user's current profile.
                var requestProfile = requestDocument.GetProfile(User.AggregatedProfile);

                // SingleOrDefault yields null when no set-request blank exists and throws if there
                // is more than one.
                var setRequestCommand = DocumentService.GetCommandsBlanksFor<SetRequestDocumentCommand>(document, requestProfile).SingleOrDefault();

                if (setRequestCommand != null)
                {
                    setRequestCommand.Request = requestDocument;
                    await DocumentService.ExecuteCommand(setRequestCommand);
                }
                else
                {
                    // Otherwise exactly one set-answer blank must exist on the request, or Single
                    // throws.
                    var setAnswerCommand = DocumentService.GetCommandsBlanksFor<SetAnswerDocumentCommand>(requestDocument, requestProfile).Single();
                    setAnswerCommand.Answer = document;
                    await DocumentService.ExecuteCommand(setAnswerCommand);
                }
            }
        }

        protected override async Task<TDocument> GetDocumentAsync(SendToApprovementDocumentCommandViewDTO viewDTO)
        {
            if (viewDTO.CreateCommand != null)
            {
                return await GetOrCreateDocument(viewDTO.CreateCommand);
            }

            return await base.GetDocumentAsync(viewDTO);
        }

        private async Task<TDocument> GetOrCreateDocument(EditDocumentCommandViewDTO viewDTO)
        {
            // An existing document with the given id is reused, bypassing the cache. Only when
            // none is found is a new one created with that same id, under the user's profile, with
            // its type looked up by the DTO's type id.
            var document = (TDocument?)await DocumentService.GetBypassCache(viewDTO.DocumentId);
            if (document != null)
            {
                return document;
            }

            var documentType = _documentTypeProvider.GetType(viewDTO.DocumentType.Id);
            return (TDocument)await DocumentService.CreateNewDocument(documentType, User.Profile, viewDTO.DocumentId);
        }

        public SendToApprovementDocumentCommandViewHandler(IUserService userService, IDocumentService documentService, IDocumentTypeProvider documentTypeProvider) : base(userService, documentService)
        {
            _documentTypeProvider = documentTypeProvider;
        }
    }
}

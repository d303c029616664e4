/*
 * Handles documents for API clients. Blank prepares a create command for a new document id without
 * storing anything. The read methods go through GetDocument, and checkAccess decides whether the
 * caller's profile is checked. GetExecutableCommands lists the blanks of the document's actions
 * that have an API converter. ExecuteCommand picks the profile, creates the document when needed,
 * converts the API command to a domain command and runs it. Download builds a download query for
 * DocumentRequestViewService and returns its file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Api;
using Demands.Application.View;
using Demands.Application.View.DTO.Queries;
using Demands.Core;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.DTO.Command;
using Demands.DTO.DocumentDetails;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Types;
using DocumentCommandApiDTO = Demands.DTO.Command.DocumentCommandApiDTO;

namespace Demands.Application.Public.Api
{
    /// <summary>
    /// Documents through the API: read over <see cref="IDocumentService"/>, commands converted from
    /// their API form and run by the document's actions, downloads through the view handlers of
    /// <see cref="DocumentRequestViewService"/>.
    /// </summary>
    public class DocumentApiService(
        IDocumentService documentService,
        IDocumentTypeProvider documentTypeProvider,
        IDocumentDataService documentDataService,
        DocumentNumberProvider documentNumberProvider,
        DocumentRequestViewService documentRequestViewService,
        DTOConverter converter) : BaseService, IDocumentApiService
    {
        /// <summary>
        /// Nothing is stored here. The command carries a fresh document id and the user's profile
        /// id, and the document comes into being only when ExecuteCommand meets this create command
        /// for an id that has no document yet.
        /// </summary>
        public CreateDemandCommandApiDTO Blank(Guid documentTypeId)
        {
            // An unknown type id throws EntityNotFoundException.
            var documentType = documentTypeProvider.GetType(documentTypeId) ?? throw new EntityNotFoundException($"Тип документа {documentTypeId} не найден");
            return new CreateDemandCommandApiDTO
            {
                DocumentId = Guid.NewGuid(),
                ProfileId = User.ProfileId,
                DocumentType = documentType.ToApiDTO()
            };
        }

        /// <summary>
        /// With checkAccess false, the details are returned without checking the caller's profile.
        /// </summary>
        public async Task<DocumentDetailsApiDTO> GetDetails(Guid id, bool checkAccess)
        {
            return (await GetDocument(id, checkAccess)).ToDetailsApiDTO();
        }

        public async Task<List<DocumentCommandApiDTO>> GetExecutableCommands(Guid documentId)
        {
            // The document is loaded unchecked because the next line both checks access and yields
            // the profile that the actions need.
            var document = await GetDocument(documentId, false);
            var profile = document.GetProfileAndEnsureAccess(User);

            // Only commands that have an API form are listed.
            return documentService.GetAllActionsFor(document, profile)
                .SelectMany(x => x.CreateBlanks(document, profile))
                .Where(x => converter.GetByObjectType(DTOConverterMark.Api, x.GetType()).Count == 1)
                .Select(x => x.ToApiDTO())
                .ToList();
        }

        /// <summary>
        /// The number is first resolved to an id; an unknown number throws
        /// DocumentNotFoundException.
        /// </summary>
        public async Task<DocumentDetailsApiDTO> GetDetails(string documentNumber, bool checkAccess)
        {
            var id = await documentDataService.GetIdByNumber(documentNumber) ?? throw new DocumentNotFoundException();
            return await GetDetails(id, checkAccess);
        }

        /// <summary>
        /// Runs under the profile the command names (one of the user's), else under the profile
        /// the user has on the document. A create or edit command for a document that does not
        /// exist yet creates it; a save command with a create command runs that first.
        /// </summary>
        public async Task ExecuteCommand(DocumentCommandApiDTO apiDTO)
        {
            // A command without a document id is rejected before anything else.
            var documentId = apiDTO.DocumentId ?? throw new ValidationException("Не указан документ");
            // The profile is switched first, so that User.Profile below is the profile the command
            // names.
            if (apiDTO.ProfileId is { } profileId)
                User.SetOperationProfile(profileId);

            var document = await documentService.Get(documentId);
            // Example: a save command for id X arrives and X is not stored. Its nested create
            // command is given X, and the outer profile id if it has none of its own. It runs
            // through this same method, and then X is loaded again so the save applies to the new
            // document.
            if (document == null && apiDTO is SaveBaseDocumentCommandApiDTO { CreateCommand: { } createCommand })
            {
                createCommand.DocumentId = documentId;
                createCommand.ProfileId ??= apiDTO.ProfileId;
                await ExecuteCommand(createCommand);
                document = await documentService.Get(documentId);
            }

            Core.Model.Profiles.Profile profile;
            if (document != null)
            {
                // With an explicit profile id, the operation profile set above is used. Without
                // one, the profile comes from the document. Either way, EnsureAccess checks the
                // chosen profile against the document.
                profile = apiDTO.ProfileId == null ? document.GetProfileAndEnsureAccess(User) : User.Profile;
                profile.EnsureAccess(document);
            }
            else if (apiDTO is EditBaseDemandCommandApiDTO { DocumentType: { } documentType })
            {
                // A create or edit command that names a type, for an id with no document, gets a
                // new document of that type under the current profile. It uses the client's id, so
                // the id from Blank becomes the document's id.
                profile = User.Profile;
                var type = documentTypeProvider.GetType(documentType.Id) ?? throw new EntityNotFoundException($"Тип документа {documentType.Id} не найден");
                document = await documentService.CreateNewDocument(type, profile, documentId);
            }
            else
            {
                // Any other command for a missing document fails.
                throw new DocumentNotFoundException();
            }

            // The domain command is bound to the loaded or new document and given the resolved
            // profile before the document service runs it.
            var command = apiDTO.FromApiDTO(document);
            command.Profile = profile;
            await documentService.ExecuteCommand(command);
        }

        public string ReserveNumber()
        {
            // Returns a number from DocumentNumberProvider as text.
            return documentNumberProvider.GetNewNumber().ToString();
        }

        public async Task<List<DocumentHistoryItemApiDTO>> GetHistory(Guid id, bool checkAccess)
        {
            var document = await GetDocument(id, checkAccess);
            // History items are returned in ascending Date order.
            return document.History.OrderBy(x => x.Date).Select(x => x.ToApiDTO()).ToList();
        }

        public async Task<AttachmentFile> Download(DownloadDocumentApiDTO dto, CancellationToken ct)
        {
            // The document is loaded unchecked; GetProfileAndEnsureAccess below checks access
            // while it supplies the profile id for the query.
            var document = await GetDocument(dto.DocumentId, false);
            var query = new DownloadDocumentQueryViewDTO
            {
                DocumentId = document.Id,
                DocumentTypeId = document.Type!.Id,
                ProfileId = document.GetProfileAndEnsureAccess(User).Id,
                AddAcquaintance = dto.AddAcquaintance,
                AddImplementation = dto.AddImplementation,
                AddAttachments = dto.AddAttachments,
                AddVerification = dto.AddVerification
            };
            // The handler's result is cast to AttachmentFile; any other result type throws
            // InvalidCastException.
            return (AttachmentFile)await documentRequestViewService.ExecuteAsync(query, ct);
        }

        /// <summary>
        /// A missing document throws DocumentNotFoundException. With checkAccess false, the
        /// document is returned unchecked.
        /// </summary>
        private async Task<Document> GetDocument(Guid id, bool checkAccess)
        {
            var document = await documentService.Get(id) ?? throw new DocumentNotFoundException();
            if (checkAccess)
                document.GetProfileAndEnsureAccess(User);
            return document;
        }
    }
}

/*
 * Document operations of the web UI. Each one loads the document, and all but Blank and
 * GetDocumentId check the caller's profile against it. Blank builds an edit blank on a new
 * document of the given type. OnGet records the view in the access history and marks the reader's
 * unread items of the document as read, in one save. The counter service is then notified only
 * when something was read.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Demands.Application.View;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.User;
using Demands.Common;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Public;
using Demands.Services.Types;

namespace Demands.Application.Public.View
{
    /// <summary>
    /// Document operations of the web UI over <see cref="IDocumentService"/> and the view handlers
    /// of <see cref="DocumentRequestViewService"/>.
    /// </summary>
    public class DocumentViewService(
        IDocumentService documentService,
        IDocumentTypeProvider documentTypeProvider,
        IDocumentDataService documentDataService,
        DocumentRequestViewService documentRequestViewService) : BaseService, IDocumentViewService
    {
        /// <summary>
        /// The counter service is taken from the service locator on each access instead of being
        /// injected.
        /// </summary>
        private static ICounterUpdateService CounterUpdateService => Core.Service<ICounterUpdateService>.GetInstance();

        public async Task<ProfileViewDTO> GetOperationProfile(Guid documentId)
        {
            var document = await GetDocument(documentId);
            return document.GetProfileAndEnsureAccess(User).ToViewDTO();
        }

        /// <summary>
        /// The blank is built on a new document of the type that is not saved.
        /// </summary>
        public async Task<EditDocumentCommandViewDTO> Blank(Guid profileId, Guid documentTypeId)
        {
            // Setting the operation profile first makes User.Profile the given profile for the new
            // document.
            User.SetOperationProfile(profileId);
            var documentType = documentTypeProvider.GetType(documentTypeId) ?? throw new EntityNotFoundException($"Тип документа {documentTypeId} не найден");
            // Each call uses a fresh id, so two blanks never share a document.
            var document = await documentService.CreateNewDocument(documentType, User.Profile, Guid.NewGuid());
            return await documentRequestViewService.GetBlankAsync(document);
        }

        public async Task<Guid> GetDocumentId(string number)
        {
            // An unknown number throws DocumentNotFoundException.
            return await documentDataService.GetIdByNumber(number) ?? throw new DocumentNotFoundException();
        }

        /// <summary>
        /// The opening is written to the document's access history, and the reader's unread
        /// profile history items of the document become read.
        /// </summary>
        public async Task OnGet(Guid id)
        {
            var document = await GetDocument(id);
            var profile = document.GetProfileAndEnsureAccess(User);

            // The access history change is only queued here; it is saved together with the read
            // marks by the single SaveChanges below.
            ChangeStorage.Add(new UpdateDocumentAccessHistoryChange
            {
                DocumentId = id,
                HistoryItem = new DocumentAccessHistoryItem
                {
                    Profile = profile,
                    Event = DocumentAccessEvent.ViewDocument,
                    Time = SystemTime.Now
                }.ToDataDTO()
            });

            // Unread items are keyed by the real employee, not by the profile used on this
            // document.
            var unreadIds = await ProfileHistoryStorage.GetUnreadIdsByDocument(User.RealEmployeeId, id);
            ProfileHistoryStorage.MarkAsRead(unreadIds);
            await ChangeStorage.SaveChanges();

            // Counters are notified only after the save, and only when at least one item became
            // read.
            if (unreadIds.Any())
                CounterUpdateService.OnReadProfileHistoryItems(User.RealEmployee, unreadIds);
        }

        [Obsolete]
        public async Task<TQuery> GetQueryBlank<TQuery>(Guid documentId) where TQuery : class
        {
            var document = await GetDocument(documentId);
            document.GetProfileAndEnsureAccess(User);
            // Returns the first query draft of the requested type, or null when there is none.
            return documentRequestViewService.GetQueryDrafts(document).OfType<TQuery>().FirstOrDefault();
        }

        private async Task<Document> GetDocument(Guid id) =>
            await documentService.Get(id) ?? throw new DocumentNotFoundException();
    }
}

/*
 * Serves attachment files: upload, download by id, inline preview inside a document, and a diff of
 * two attachments. Upload and plain download go straight to IAttachmentService. The inline preview
 * first checks the caller's access to the document, then runs a preview query through
 * DocumentRequestViewService. The diff checks access to the document, resolves both attachments
 * and lets the attachment service compare them.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.View;
using Demands.Application.View.DTO.Queries;
using Demands.Core.Model;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;

namespace Demands.Application.Public.View
{
    /// <summary>
    /// Attachment files over <see cref="IAttachmentService"/>; a document's attachment inline goes
    /// through the document's download handler, which checks access and puts the watermark on.
    /// </summary>
    public class AttachmentViewService(
        IAttachmentService attachmentService,
        IDocumentService documentService,
        DocumentRequestViewService documentRequestViewService) : BaseService, IAttachmentViewService
    {
        public async Task<Guid> Upload(string fileName, Stream fileStream, CancellationToken ct)
        {
            // Only the new attachment's id is returned.
            return (await attachmentService.Upload(fileName, fileStream, ct)).Id;
        }

        public async Task<AttachmentFile> Download(Guid attachmentId, CancellationToken ct)
        {
            // A missing attachment throws EntityNotFoundException instead of returning null.
            return await attachmentService.Download(attachmentId, ct) ?? throw new EntityNotFoundException();
        }

        public async Task<AttachmentFile> DownloadInline(Guid documentId, Guid attachmentId, string extension, CancellationToken ct)
        {
            var document = await documentService.Get(documentId) ?? throw new DocumentNotFoundException();
            // The profile id comes from GetProfileAndEnsureAccess, so a caller without access
            // fails before the query runs. The preview mode and the requested extension select the
            // rendered form.
            var query = new DownloadAttachmentQueryViewDTO
            {
                DocumentId = document.Id,
                DocumentTypeId = document.Type!.Id,
                ProfileId = document.GetProfileAndEnsureAccess(User).Id,
                AttachmentId = attachmentId,
                DownloadMode = WellKnownDownloadMode.Preview,
                PreviewExtension = extension
            };
            // The handler's result is cast to AttachmentFile; any other result type throws
            // InvalidCastException.
            return (AttachmentFile)await documentRequestViewService.ExecuteAsync(query, ct);
        }

        public async Task<AttachmentFile> DownloadDiff(Guid documentId, Guid originalAttachmentId, Guid changedAttachmentId, CancellationToken ct = default)
        {
            var document = await documentService.Get(documentId) ?? throw new DocumentNotFoundException();
            // Access to the document is checked before either attachment is resolved.
            document.GetProfileAndEnsureAccess(User);

            // The changed attachment must be the document's; the original may be one that an
            // earlier version had.
            var changed = document.GetAllAttachments().SingleOrDefault(x => x.Id == changedAttachmentId) ?? throw new EntityNotFoundException();
            // The original is looked up first among the document's attachments, then by id in the
            // attachment service, and it throws if neither finds it. SingleOrDefault also throws
            // if the document lists the same id twice.
            var original = document.GetAllAttachments().SingleOrDefault(x => x.Id == originalAttachmentId)
                           ?? await attachmentService.TryGetAttachment(originalAttachmentId, ct)
                           ?? throw new EntityNotFoundException();
            return await attachmentService.DownloadDiff(document, original, changed, ct);
        }
    }
}

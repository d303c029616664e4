/*
 * View-side file access. Uploading a named stream yields an id, and downloads come by attachment
 * id, inline within a document in a given extension, or as a diff of two attachments.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Model;

namespace Demands.Application.Public.View
{
    public interface IAttachmentViewService
    {
        Task<Guid> Upload(string fileName, Stream fileStream, CancellationToken ct);

        Task<AttachmentFile> Download(Guid attachmentId, CancellationToken ct);

        Task<AttachmentFile> DownloadInline(Guid documentId, Guid attachmentId, string extension, CancellationToken ct);

        Task<AttachmentFile> DownloadDiff(Guid documentId, Guid originalAttachmentId, Guid changedAttachmentId, CancellationToken ct = default);
    }
}

/*
 * Contract for reading attachment records by id, storing uploaded files, fetching file content and
 * producing derived files. The two Upload overloads take either a prepared AttachmentFile or a
 * file name with a stream. Download works either from an id or from an attachment, with options
 * set through a builder callback.
 */
using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Services.Attachments;

public interface IAttachmentService
{
    /// <summary>
    /// Batch counterpart of GetAttachment over many ids.
    /// </summary>
    Task<Attachment[]> GetAttachments(IEnumerable<Guid> ids, CancellationToken ct = default);
    Task<Attachment> GetAttachment(Guid id, CancellationToken ct = default);

    /// <exception cref="ArgumentException"></exception>
    Task<Attachment> TryGetAttachment(Guid id, CancellationToken ct = default);

    Task<AttachmentFile> Upload(AttachmentFile fileInfo, CancellationToken ct = default);

    Task<AttachmentFile> Upload(string fileName, Stream fileStream, CancellationToken ct = default);

    /// <exception cref="FileNotFoundException"></exception>
    /// <exception cref="IOException"></exception>
    Task<AttachmentFile> Download(Guid attachmentId, CancellationToken ct = default);

    /// <summary>Загружает файл вложения.</summary>
    /// <param name="attachment">Вложение.</param>
    /// <param name="configure">Донастройка загрузки.</param>
    /// <exception cref="FileNotFoundException" />
    /// <exception cref="IOException" />
    Task<AttachmentFile> Download(Attachment attachment, Action<AttachmentDownloadOptionsBuilder> configure, CancellationToken ct = default);
    /// <summary>
    /// Builds a file that shows the changes between an original and a changed attachment of the
    /// given document.
    /// </summary>
    Task<AttachmentFile> DownloadDiff(Document document, Attachment originalAttachment, Attachment changedAttachment, CancellationToken ct = default);
    Task<Attachment> Copy(Attachment attachment, CancellationToken ct = default);
    /// <summary>
    /// Acts on an attachment by id alone, with no result beyond task completion.
    /// </summary>
    Task BanAttachment(Guid attachmentId, CancellationToken ct = default);
}

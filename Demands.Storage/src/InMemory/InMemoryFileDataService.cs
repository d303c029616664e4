/*
 * Stores attachment contents as byte arrays in database.Files, keyed by file id, and hands them
 * out as new streams. Upload reads the whole stream into memory and replaces any entry under the
 * same id. Deletion only flags an entry, after which Download and Copy treat it as absent. Every
 * access to Files happens under database.SyncRoot.
 */
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;

namespace Demands.Storage.InMemory;

/// <summary>
/// Keeps file contents as bytes; each download gets its own stream over a copy.
/// </summary>
public class InMemoryFileDataService(InMemoryDatabase database) : IFileDataService
{
    public async Task Upload(AttachmentFile file, CancellationToken ct = default)
    {
        using var content = new MemoryStream();
        // Without a stream, the entry gets an empty byte array.
        if (file.FileStream != null)
        {
            // The stream is rewound before copying, so its whole content is stored whatever its
            // position, and again afterwards so the caller can read it once more. A stream that
            // cannot seek is copied from its current position.
            if (file.FileStream.CanSeek)
            {
                file.FileStream.Seek(0, SeekOrigin.Begin);
            }

            await file.FileStream.CopyToAsync(content, ct);
            if (file.FileStream.CanSeek)
            {
                file.FileStream.Seek(0, SeekOrigin.Begin);
            }
        }

        lock (database.SyncRoot)
        {
            database.Files[file.Id] = new InMemoryDatabase.StoredFile(file.FileName, content.ToArray(), file.FileHash);
        }
    }

    /// <summary>
    /// The in-memory cache and file store are one.
    /// </summary>
    public Task CacheUpload(AttachmentFile file, CancellationToken ct = default) => Upload(file, ct);

    public Task<AttachmentFile> Download(Guid fileId, CancellationToken ct = default)
    {
        lock (database.SyncRoot)
        {
            return Task.FromResult(database.Files.TryGetValue(fileId, out var stored) && !stored.IsDeleted
                ? ToFile(fileId, stored)
                : null);
        }
    }

    public Task<AttachmentFile> Copy(Guid fileId, CancellationToken ct = default)
    {
        lock (database.SyncRoot)
        {
            if (!database.Files.TryGetValue(fileId, out var stored) || stored.IsDeleted)
            {
                return Task.FromResult<AttachmentFile>(null);
            }

            var copyId = Guid.NewGuid();
            // The with expression copies the record shallowly, so both entries share one content
            // array; the shown code only ever reads that array.
            database.Files[copyId] = stored with { };
            return Task.FromResult(ToFile(copyId, stored));
        }
    }

    public Task MarkAsDeleted(Guid fileId, CancellationToken ct = default)
    {
        lock (database.SyncRoot)
        {
            if (database.Files.TryGetValue(fileId, out var stored))
            {
                stored.IsDeleted = true;
            }
        }

        return Task.CompletedTask;
    }

    private static AttachmentFile ToFile(Guid id, InMemoryDatabase.StoredFile stored) =>
        new(id, stored.FileName, new MemoryStream(stored.Content.ToArray(), writable: false)) { FileHash = stored.FileHash };
}

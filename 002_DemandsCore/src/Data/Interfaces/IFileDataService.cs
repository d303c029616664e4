using Demands.Core.Model;

namespace Demands.Core.Data.Interfaces
{
    /// <summary>
    /// Provides access to information about document files (such as document, library or other file that may be supplied for document).
    /// </summary>
    public interface IFileDataService
    {
        /// <summary>
        /// Uploads new file to the storage and create new record of it.
        /// </summary>
        /// <param name="file">The file info.</param>
        Task Upload(AttachmentFile file, CancellationToken ct = default);

        /// <summary>
        /// Upload variant for a cache; unlike Upload, it has no documented guarantee of creating a
        /// file record.
        /// </summary>
        Task CacheUpload(AttachmentFile file, CancellationToken ct = default);

        /// <summary>
        /// Downloads the binary content of specified document file.
        /// </summary>
        /// <param name="fileId">Unique file identifier.</param>
        /// <returns>Document file or <c>NULL</c> if it doesn't exists.</returns>
        Task<AttachmentFile> Download(Guid fileId, CancellationToken ct = default);

        /// <summary>
        /// Copies the attachment with its binary content.
        /// </summary>
        /// <param name="fileId">The file info.</param>
        Task<AttachmentFile> Copy(Guid fileId, CancellationToken ct = default);

        /// <summary>
        /// Marks document file as deleted. Deleted files are not included in any requests and ordinary users have no ability to get this file.
        /// </summary>
        /// <param name="fileId">Unique file identifier.</param>
        Task MarkAsDeleted(Guid fileId, CancellationToken ct = default);
    }
}

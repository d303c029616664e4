/*
 * File attachment backed by a stream, with an id, a name, an optional SHA-256 hash and the stream
 * itself. FileSize is the stream's length, or 0 when there is no stream. FileHash stays unset
 * until ComputeHash runs, and both dispose paths release the stream if there is one.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Demands.Core.Model;

public sealed class AttachmentFile : IAttachment
{
    /// <summary>
    /// Use <see cref="AttachmentFile(string,System.IO.Stream)"/> with id generate
    /// </summary>
    [Obsolete("Use AttachmentFile(string fileName, Stream fileStream)")]
    public AttachmentFile() => Id = Guid.NewGuid();

    public AttachmentFile(string fileName, Stream fileStream) : this(Guid.NewGuid(), fileName, fileStream)
    {
    }

    public AttachmentFile(Guid id, string fileName, Stream fileStream)
    {
        Id = id;
        FileName = fileName;
        FileStream = fileStream;
    }

    public Guid Id { get; set; }

    public string FileName { get; set; }

    public byte[] FileHash { get; set; }

    public long FileSize => FileStream?.Length ?? 0;

    public Stream FileStream { get; set; }

    public void ComputeHash()
    {
        // The stream is rewound before and after hashing, so the whole stream is hashed and later
        // readers start at position zero; this needs a seekable stream.
        FileStream.Seek(0, SeekOrigin.Begin);
        FileHash = FileStream.ComputeSHA256();
        FileStream.Seek(0, SeekOrigin.Begin);
    }

    public void Dispose()
    {
        if (FileStream == null) return;
        FileStream.Dispose();
    }

    public async ValueTask DisposeAsync()
    {
        if (FileStream == null) return;
        await FileStream.DisposeAsync();
    }
}

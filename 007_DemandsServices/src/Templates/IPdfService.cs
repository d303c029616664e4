/*
 * PDF helpers: counting an attachment's pages, concatenating input streams into a caller-supplied
 * output stream, and merging attachments into a returned stream.
 */
using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Services.Templates;

public interface IPdfService
{
    Task<int> GetPagesCount(Attachment attachment);
    Task ConcatenatePdfFiles(Stream[] inputStreams, Stream outputStream, CancellationToken ct = default);
    Task<Stream> MergeAttachmentsAsync(IEnumerable<Attachment> attachments, CancellationToken ct = default);
}

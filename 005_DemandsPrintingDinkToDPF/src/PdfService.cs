/*
 * Counts the pages of a stored attachment's PDF and joins several PDFs into one by copying their
 * pages. MergeAttachmentsAsync downloads each attachment, concatenates the files in input order
 * into a memory stream, and disposes every download whether or not the merge succeeds. The caller
 * owns the returned stream.
 */
using System.Collections.Generic;
using System.IO;
using Demands.Core;
using Demands.Core.Model;
using Demands.Services.Attachments;
using Demands.Services.Templates;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

// ReSharper disable once CheckNamespace
namespace Demands.Printing.DinkToDPF;

/// <summary>
/// Page counts and concatenation of PDF files (attachments' files are read through the attachment
/// service).
/// </summary>
public class PdfService : IPdfService
{
    private static IAttachmentService AttachmentService => Service<IAttachmentService>.GetInstance();

    public async Task<int> GetPagesCount(Attachment attachment)
    {
        await using var stream = (await AttachmentService.Download(attachment.Id)).FileStream;
        // Pages of a document opened in import mode can be read and copied into another document.
        using var pdf = PdfReader.Open(stream, PdfDocumentOpenMode.Import);
        return pdf.PageCount;
    }

    public Task ConcatenatePdfFiles(Stream[] inputStreams, Stream outputStream, CancellationToken ct = default)
    {
        // Pages are added file by file, then page by page. Cancellation is checked only between
        // files, so a file already started is copied whole.
        using var output = new PdfDocument();
        foreach (var inputStream in inputStreams)
        {
            ct.ThrowIfCancellationRequested();
            using var input = PdfReader.Open(inputStream, PdfDocumentOpenMode.Import);
            foreach (var page in input.Pages)
            {
                output.AddPage(page);
            }
        }

        // The false argument leaves the caller's stream open after saving.
        output.Save(outputStream, false);
        return Task.CompletedTask;
    }

    public async Task<Stream> MergeAttachmentsAsync(IEnumerable<Attachment> attachments, CancellationToken ct = default)
    {
        var streams = new List<Stream>();
        try
        {
            foreach (var attachment in attachments)
            {
                streams.Add((await AttachmentService.Download(attachment.Id, ct)).FileStream);
            }

            // The merged document is built in memory and rewound, so the caller reads it from the
            // start.
            var output = new MemoryStream();
            await ConcatenatePdfFiles(streams.ToArray(), output, ct);
            output.Position = 0;
            return output;
        }
        finally
        {
            // Runs on failure too, for example when a later download throws, so the streams
            // already downloaded are closed.
            foreach (var stream in streams)
            {
                await stream.DisposeAsync();
            }
        }
    }
}

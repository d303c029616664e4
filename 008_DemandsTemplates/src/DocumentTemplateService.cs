/*
 * Builds the final PDF for a document template. It takes the stored scan when the template points
 * to one, otherwise the rendered template, and appends all of the template's PDF attachments after
 * it. The caller owns the returned stream.
 */
using Demands.Core;
using Demands.Core.Model.Extensions;
using Demands.Services.Attachments;
using Demands.Services.Templates;

namespace Demands.Templates
{
    /// <summary>
    /// The document's PDF: its print template rendered (or its stored scan, when the template names
    /// one), followed by the pages of the PDF attachments the template carries.
    /// </summary>
    public class DocumentTemplateService : IDocumentTemplateService
    {
        private readonly ITemplateRenderer _templateRenderer;
        private readonly IPdfService _pdfService;

        public DocumentTemplateService(ITemplateRenderer templateRenderer, IPdfService pdfService)
        {
            _templateRenderer = templateRenderer;
            _pdfService = pdfService;
        }

        /// <summary>
        /// Looked up through Service&lt;IAttachmentService&gt;.GetInstance on every access rather
        /// than taken in the constructor.
        /// </summary>
        private static IAttachmentService AttachmentService => Service<IAttachmentService>.GetInstance();

        public async Task<Stream> GetPdfAsync(IDocumentTemplate template, CancellationToken ct = default)
        {
            var document = template.DocumentScanAttachmentId is { } scanId
                ? (await AttachmentService.Download(scanId, ct)).FileStream
                : await _templateRenderer.GetPDF(template, ct);

            var attachments = template.Attachments.Where(x => x.IsPdfDocument()).ToList();
            // Without PDF attachments, the first stream is returned as is and is not disposed.
            if (attachments.Count == 0)
            {
                return document;
            }

            // All attachments are merged first, so only two streams need concatenating; await
            // using disposes the merged stream when the method ends.
            await using var attachmentsPdf = await _pdfService.MergeAttachmentsAsync(attachments, ct);
            var output = new MemoryStream();
            await _pdfService.ConcatenatePdfFiles([document, attachmentsPdf], output, ct);
            // Once concatenation has finished the source stream is no longer used, so it is
            // disposed here.
            await document.DisposeAsync();
            // Rewound so the caller reads the PDF from its start.
            output.Position = 0;
            return output;
        }
    }
}

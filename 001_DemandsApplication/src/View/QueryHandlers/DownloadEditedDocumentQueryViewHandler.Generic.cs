/*
 * Builds a downloadable PDF of a document's edited version. It takes the edited copy, or the
 * document itself, for the user's profile, resolves its template, lets a subclass adjust it and
 * renders it. It then overlays published scratches and a watermark text when present, in that
 * order, and returns the stream as an attachment file.
 */
using Demands.Application.View.DTO.Queries;
using Demands.Common;
using Demands.Core.Configurations;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Services;
using Demands.Services.DocumentParts;
using Demands.Services.Extensions;
using Demands.Services.Templates;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Application.View.QueryHandlers
{
    public abstract class DownloadEditedDocumentQueryViewHandler<TDocument> : DocumentQueryViewHandler<DownloadEditedDocumentQueryViewDTO, TDocument> where TDocument : Document
    {
        private IDocumentTemplateService documentTemplateService;
        private DocumentPartResolver partProvider;
        private IWatermarkOverlayService watermarkOverlayService;
        private WatermarkConfiguration config;

        protected DownloadEditedDocumentQueryViewHandler(
            IDocumentService documentService, 
            IUserService userService, 
            IDocumentTemplateService documentTemplateService, 
            DocumentPartResolver partProvider,
            IWatermarkOverlayService watermarkOverlayService,
            WatermarkConfiguration config) : base(documentService, userService)
        {
            this.documentTemplateService = documentTemplateService;
            this.partProvider = partProvider;
            this.watermarkOverlayService = watermarkOverlayService;
            this.config = config;
        }

        protected override async Task<Object> ExecuteAsync(DownloadEditedDocumentQueryViewDTO query, TDocument document, CancellationToken ct)
        {
            var profile = document.GetProfileAndEnsureAccess(User);

            var editedDocument = await document.GetEditedCopyOrSelf(profile);

            // When neither a copy nor the document comes back there is nothing to render, so the
            // query fails with no message.
            if (editedDocument == null)
            {
                throw new InvalidOperationException();
            }

            var template = partProvider.ResolveDocumentTemplate(editedDocument);

            // This hook runs before rendering so its template changes reach the PDF. It receives
            // the original document, not the edited copy.
            ConfigureTemplate(template, document);

            var stream = documentTemplateService.GetPdfAsync(template, ct);

            var scratches = document.GetDocumentPublishedScratches();
            Stream scratchedStream;
            if (scratches.Any())
            {
                // The PDF task is handed to the scratch overlay without being awaited, while the
                // other branch awaits it directly.
                scratchedStream = await Core.Service<Services.ScratchService>.GetInstance().OverlayScratches(stream, scratches, ct);
            }
            else
            {
                scratchedStream = await stream;
            }

            var watermarkedStream = scratchedStream;

            var watermarkText = document.GetWatermarkText(User, config);
            // A null watermark text skips this overlay and the scratched stream is returned as is.
            if (watermarkText != null)
            {
                watermarkedStream = await watermarkOverlayService.OverlayWatermarkAsync(watermarkedStream, watermarkText, ct);
            }

            // A draft number gives the fixed file name alone. Any other number is prefixed, giving
            // "<number> черновик.pdf".
            return new AttachmentFile((document.Number == DocumentNumber.Draft ? "черновик.pdf" : $"{document.Number} черновик.pdf"), watermarkedStream);
        }

        /// <summary>
        /// Empty by default, so the template renders unchanged unless a subclass overrides this.
        /// </summary>
        protected virtual void ConfigureTemplate(IDocumentTemplate template, TDocument document)
        {
        }
    }
}

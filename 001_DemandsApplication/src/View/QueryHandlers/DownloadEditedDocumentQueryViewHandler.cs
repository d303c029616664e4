/*
 * Closes the generic edited-document download handler over Document and adds nothing of its own.
 * The template service, part resolver, watermark overlay and watermark configuration go to the
 * base constructor in the order received.
 */
using Demands.Core.Configurations;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.DocumentParts;
using Demands.Services.Templates;

namespace Demands.Application.View.QueryHandlers;

public class DownloadEditedDocumentQueryViewHandler : DownloadEditedDocumentQueryViewHandler<Document>
{
    public DownloadEditedDocumentQueryViewHandler(
        IDocumentService documentService,
        IUserService userService,
        IDocumentTemplateService documentTemplateService,
        DocumentPartResolver partProvider,
        IWatermarkOverlayService watermarkOverlayService,
        WatermarkConfiguration config)
        : base(documentService, userService, documentTemplateService, partProvider, watermarkOverlayService, config)
    {
    }
}

/*
 * Concrete download handler for plain Document with the standard DTO that adds no behavior and
 * only forwards its services. It takes the attachment service as its fourth parameter but passes
 * it last to the base, which matches the base parameter order.
 */
using Demands.Application.View.DTO.Queries;
using Demands.Core.Configurations;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.DocumentParts;
using Demands.Services.Extensions;
using Demands.Services.Templates;

namespace Demands.Application.View.QueryHandlers;

public class DownloadDocumentQueryViewHandler : DownloadDocumentQueryViewHandler<DownloadDocumentQueryViewDTO, Document>
{
    public DownloadDocumentQueryViewHandler(IDocumentService documentService, IUserService userService,
        IAttachmentVerifier attachmentVerifier, IAttachmentService attachmentService, ScratchService scratchService, ITemplateRenderer templateRenderer,
        DocumentPartResolver partProvider, WatermarkConfiguration config, IWatermarkOverlayService watermarkOverlayService)
        : base(documentService, userService, attachmentVerifier, scratchService, templateRenderer, partProvider, config, watermarkOverlayService, attachmentService)
    {
    }
}

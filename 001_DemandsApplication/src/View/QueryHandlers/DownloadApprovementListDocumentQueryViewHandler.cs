/*
 * Produces a document's approval list as a downloadable PDF. The part resolver picks the approval
 * list template for the document, the template renderer turns it into PDF content, and the result
 * is wrapped as a named attachment.
 */
using Demands.Services;
using Demands.Services.DocumentParts;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;
using Demands.Services.Profiles;
using Demands.Services.Templates;
using Demands.Core.Model.Signatures;
using Demands.Services.Attachments;

namespace Demands.Application.View.QueryHandlers;

public class DownloadApprovementListDocumentQueryViewHandler<TDocument> : DocumentQueryViewHandler<DownloadApprovementListDocumentQueryViewDTO, TDocument>
    where TDocument : Document, new()
{
    private readonly ITemplateRenderer templateRenderer;
    private readonly DocumentPartResolver documentPartResolver;

    public DownloadApprovementListDocumentQueryViewHandler(IDocumentService documentService, IUserService userService, ITemplateRenderer templateRenderer, DocumentPartResolver documentPartResolver)
        : base(documentService, userService)
    {
        this.templateRenderer = templateRenderer;
        this.documentPartResolver = documentPartResolver;
    }

    /// <summary>
    /// None of the query's fields are read here, so the loaded document alone decides the output.
    /// </summary>
    protected override async Task<object> ExecuteAsync(DownloadApprovementListDocumentQueryViewDTO query, TDocument document, CancellationToken ct)
    {
        var template = documentPartResolver.ResolveApprovementListTemplate(document);
        var pdf = await templateRenderer.GetPDF(template, ct);
        // The download name is the document number followed by a fixed suffix, so number 15 gives
        // a name that starts with 15.
        return new AttachmentFile($"{document.Number} лист согласования.pdf", pdf);
    }
}

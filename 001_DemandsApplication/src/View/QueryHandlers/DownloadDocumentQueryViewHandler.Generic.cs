/*
 * Turns a document into a PDF file for the caller. ExecuteAsync checks access and rejects options
 * the document cannot support. It then either returns the stored scan as it is, or renders the
 * template, overlays published scratches, optionally adds verification and stamps a watermark when
 * the rules call for it. FillDraft and Validate use the same CanAdd checks, so the options offered
 * to the client and the options accepted on execution stay in step. Subclasses adjust the flow
 * through virtual hooks for scans, attachments, template filling and verification.
 */
using Demands.Core;
using Demands.Application.View.DTO.Queries;
using Demands.Core.Configurations;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.DocumentParts;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Templates;

namespace Demands.Application.View.QueryHandlers;

public abstract class DownloadDocumentQueryViewHandler<TDownloadDocumentRequest, TDocument> : DocumentQueryViewHandler<TDownloadDocumentRequest, TDocument>
    where TDownloadDocumentRequest : DownloadDocumentQueryViewDTO, new()
    where TDocument : Document
{
    private readonly IAttachmentVerifier attachmentVerifier;
    private readonly ScratchService scratchService;
    private readonly DocumentPartResolver partProvider;
    private readonly WatermarkConfiguration config;
    private readonly IWatermarkOverlayService watermarkOverlayService;
    private readonly IAttachmentService attachmentService;
    protected readonly ITemplateRenderer TemplateRenderer;

    protected DownloadDocumentQueryViewHandler(IDocumentService documentService, IUserService userService, IAttachmentVerifier attachmentVerifier,
        ScratchService scratchService, ITemplateRenderer templateRenderer, DocumentPartResolver partProvider, WatermarkConfiguration config,
        IWatermarkOverlayService watermarkOverlayService, IAttachmentService attachmentService)
        : base(documentService, userService)
    {
        this.attachmentVerifier = attachmentVerifier;
        this.scratchService = scratchService;
        this.partProvider = partProvider;
        this.config = config;
        this.watermarkOverlayService = watermarkOverlayService;
        this.attachmentService = attachmentService;
        TemplateRenderer = templateRenderer;
    }

    protected IOrgGroupService OrgGroupService => Service<IOrgGroupService>.GetInstance();
    protected IDocumentTemplateService DocumentTemplateService => Service<IDocumentTemplateService>.GetInstance();

    /// <summary>
    /// Documents in Verification or Verified cannot be downloaded through this handler, and every
    /// other state is allowed.
    /// </summary>
    protected override bool CanExecute(TDocument document, Profile profile)
    {
        return document.State is not DocumentState.Verification and not DocumentState.Verified;
    }

    /// <summary>
    /// Sets the option flags shown to the client from the same checks that Validate applies later.
    /// </summary>
    protected override void FillDraft(TDownloadDocumentRequest draft, TDocument document, Profile profile)
    {
        draft.CanAddAcquaintance = CanAddAcquaintance(document, profile);
        draft.CanAddAttachments = CanAddAttachments(document, profile);
        draft.CanAddImplementation = CanAddImplementation(document, profile);
        draft.CanAddVerification = CanAddVerification(document, profile);
    }

    protected override async Task<object> ExecuteAsync(TDownloadDocumentRequest query, TDocument document, CancellationToken ct)
    {
        var profile = document.GetProfileAndEnsureAccess(User);
        // Validation runs before any content is fetched or rendered, so an invalid option set
        // fails early.
        Validate(query, document, profile);

        var fileName = $"{document.Number}.pdf";
        // A stored scan takes priority. When one exists and ShouldDownloadScan agrees, its stream
        // is returned unchanged, so no options, scratches, verification or watermark are applied
        // to it.
        if (document is IHaveScannedDocument { ScannedDocument: not null } haveScannedDocument &&
            ShouldDownloadScan(document, profile))
        {
            var attachmentFile = await attachmentService.Download(haveScannedDocument.ScannedDocument.Id, ct);
            return new AttachmentFile(fileName, attachmentFile.FileStream);
        }

        var output = await DownloadDocument(query, document, profile, ct);

        if (ApplyWatermark(query, document))
        {
            var watermark = document.GetWatermarkText(User, config);
            output = await watermarkOverlayService.OverlayWatermarkAsync(output, watermark, ct);
        }

        return new AttachmentFile(fileName,output);
    }

    /// <summary>
    /// The PDF task is passed on unawaited. The scratch overlay receives it as a task and wraps the
    /// render instead of getting finished content.
    /// </summary>
    protected virtual async Task<Stream> DownloadDocument(TDownloadDocumentRequest query, TDocument document, Profile profile, CancellationToken ct)
    {
        var template = await CreateTemplateAsync(document, query, profile, ct);
        var originalFile = DocumentTemplateService.GetPdfAsync(template, ct);
        Task<Stream> output;

        // Only published scratches are overlaid, and with none the plain rendered PDF flows on
        // unchanged.
        var scratches = document.GetDocumentPublishedScratches();
        if (scratches.Any())
            output =  scratchService.OverlayScratches(originalFile, scratches, ct);
        else
            output = originalFile;

        Stream result;
        // Verification gets the finished stream with any scratches, but without the watermark that
        // ExecuteAsync adds afterwards.
        if (query.AddVerification)
            result = await attachmentVerifier.GetVerifiedPDF(document, await output);
        else
            result = await output;

        return result;
    }

    protected async Task<IDocumentTemplate> CreateTemplateAsync(TDocument document, TDownloadDocumentRequest query, Profile profile, CancellationToken ct)
    {
        var template = partProvider.ResolveDocumentTemplate(document);
        await FillTemplateAsync(template, query, profile, ct);

        // Unlike the check in ExecuteAsync, this one does not require a scan to be present. With
        // no scan, the ?. leaves DocumentScanAttachmentId null.
        if (document is IHaveScannedDocument haveScannedDocument &&
            ShouldDownloadScan(document, profile))
        {
            template.DocumentScanAttachmentId = haveScannedDocument.ScannedDocument?.Id;
        }

        return template;
    }

    /// <summary>
    /// The default of true means any present scan replaces rendering in ExecuteAsync. An override
    /// can return false to force a rendered PDF.
    /// </summary>
    protected virtual bool ShouldDownloadScan(TDocument document, Profile profile)
    {
        return true;
    }

    protected bool CanAddAcquaintance(TDocument document, Profile profile)
    {
        return document.Acquaintance.Any();
    }

    /// <summary>
    /// Requires an unclassified document with at least one printable attachment, so overriding
    /// GetPrintableAttachments also changes this check.
    /// </summary>
    protected bool CanAddAttachments(TDocument document, Profile profile)
    {
        return document.SecurityClassification == SecurityClassification.Unclassified && GetPrintableAttachments(document).Any();
    }

    protected bool CanAddImplementation(TDocument document, Profile profile)
    {
        return document.Type.AllowImplementation && document.Implementation.Any();
    }

    protected bool CanAddVerification(TDocument document, Profile profile)
    {
        return document.Type.CanGetVerifiedDocument && CanAddVerificationInternal(document, profile);
    }

    /// <summary>
    /// Needs at least one approval entry, at least one implementation entry and a state of
    /// Approved, Performing or Closed. For example, an Approved document with no implementation
    /// entries fails.
    /// </summary>
    protected virtual bool CanAddVerificationInternal(TDocument document, Profile profile)
    {
        return document.Approvement.Any() && document.Implementation.Any() &&
               document.State.In(DocumentState.Approved, DocumentState.Performing, DocumentState.Closed);
    }

    protected virtual void FillTemplate(IDocumentTemplate template, TDownloadDocumentRequest query, Profile profile)
    {
        template.AddAcquaintance = query.AddAcquaintance;
        template.AddImplementation = query.AddImplementation;
        // The cast relies on the resolver having built the template for a TDocument. Attachments
        // are set only when requested and are otherwise left as the resolver made them.
        if (query.AddAttachments)
            template.Attachments = GetPrintableAttachments((TDocument)template.Document);
    }

    protected virtual Task FillTemplateAsync(IDocumentTemplate template, 
        TDownloadDocumentRequest query, Profile profile, CancellationToken ct = default)
    {
        FillTemplate(template, query, profile);
        return Task.CompletedTask;
    }

    protected virtual IReadOnlyCollection<Demands.Core.Model.Attachment> GetPrintableAttachments(TDocument document)
    {
        return document.Attachments;
    }

    /// <summary>
    /// Each requested option must pass its CanAdd check, and the first one that fails throws
    /// ValidationException. Options that were not requested are never checked.
    /// </summary>
    protected virtual void Validate(TDownloadDocumentRequest query, TDocument document, Profile profile)
    {
        if (query.AddAcquaintance && !CanAddAcquaintance(document, profile))
            throw new ValidationException();
        if (query.AddAttachments && !CanAddAttachments(document, profile))
            throw new ValidationException();
        if (query.AddImplementation && !CanAddImplementation(document, profile))
            throw new ValidationException();
        if (query.AddVerification && !CanAddVerification(document, profile))
            throw new ValidationException();
    }

    /// <summary>
    /// Returns false when there is no watermark text, and true when a text for all documents is
    /// configured. Otherwise it returns true unless the user may download restricted documents and
    /// the query is detached. For example, a permitted user with IsDetached set gets no watermark,
    /// while the same user without IsDetached gets one.
    /// </summary>
    private bool ApplyWatermark(TDownloadDocumentRequest query, TDocument document)
    {
        if (document.GetWatermarkText(User, config) == null)
            return false;

        if (!config.TextForAllDocuments.IsNullOrWhiteSpace())
            return true;

        return !OrgGroupService.CanDownloadRestrictiveDocument(document, User.RealEmployee)
               || !query.IsDetached;
    }
}

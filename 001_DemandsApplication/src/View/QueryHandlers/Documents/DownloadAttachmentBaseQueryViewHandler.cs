/*
 * Serves a document attachment in one of several download modes. CreateDraft works out which modes
 * the attachment and document allow and which file extension a preview will have. Validate rejects
 * a query whose draft is missing or whose requested mode is not in that draft. Download then maps
 * the mode onto the attachment service's option builder and adds a watermark when one applies.
 * Derived handlers fix the concrete query and document types and may override the download and
 * verified-copy rules.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Queries.Documents;
using Demands.Core;
using Demands.Core.Configurations;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Templates;

namespace Demands.Application.View.QueryHandlers.Documents
{
    public abstract class DownloadAttachmentBaseQueryViewHandler<TDownloadQuery, TDocument> : DocumentQueryViewHandler<TDownloadQuery, TDocument>
        where TDownloadQuery : DownloadAttachmentQueryViewDTO, new()
        where TDocument : Document
    {
        /// <summary>
        /// Resolved through the service locator on every access instead of being injected in the
        /// constructor.
        /// </summary>
        private IOrgGroupService OrgGroupService => Service<IOrgGroupService>.GetInstance();
        protected readonly IAttachmentService AttachmentService;
        /// <summary>
        /// The base class also receives this service; a copy is kept here to reach the real
        /// employee when deciding on a watermark.
        /// </summary>
        private IUserService userService;
        private IFileConverter fileConverter;
        private WatermarkConfiguration watermarkConfiguration;

        protected DownloadAttachmentBaseQueryViewHandler(IDocumentService documentService,
            IUserService userService,
            IFileConverter fileConverter,
            WatermarkConfiguration config,
            IAttachmentService attachmentService)
            : base(documentService, userService)
        {
            this.userService = userService;
            this.fileConverter = fileConverter;
            watermarkConfiguration = config;
            AttachmentService = attachmentService;
        }
        
        /// <summary>
        /// Chooses the watermark first. A non-blank configured text for all documents wins outright
        /// and ends up as the second line. Otherwise no watermark is used if the org group service
        /// lets the real employee download restricted documents, and in any other case the
        /// document's own watermark text is used, which may itself be null.
        /// </summary>
        protected async virtual Task<AttachmentFile> Download(Attachment attachment, string downloadMode, TDocument document, CancellationToken ct)
        {
            var watermark = new WatermarkText
            {
                SecondLine = watermarkConfiguration.TextForAllDocuments,
            };
            
            // Drops the object built above when the configured text is blank, so the ??= step
            // below gets its turn.
            watermark = watermarkConfiguration.TextForAllDocuments.IsNullOrWhiteSpace() ? null : watermark;

            // Если есть ограничительная отметка, то не накладываем водяной знак.
            watermark ??= OrgGroupService.CanDownloadRestrictiveDocument(document, userService.User.RealEmployee) 
                ? null 
                : document.GetWatermarkText(User, watermarkConfiguration);

            var result = await AttachmentService.Download(attachment, options =>
            {
                // "default" leaves the options untouched, both preview modes go through
                // GetPreviewBuilder, and "verified" requests a verified copy. Any other string
                // throws. CreateDraft in this class adds only default, inline and previewInNewTab.
                var attachmentOptionsBuilder = downloadMode switch
                {
                    "default" => options,
                    "inline" or "previewInNewTab" => GetPreviewBuilder(
                        options, attachment, document, watermark),
                    "verified" => options.Verified(document, true),
                    _ => throw new ArgumentOutOfRangeException(nameof(downloadMode))
                };

                // Keeps the builder returned by the mode chain, so that the watermark below is
                // called on it for every mode, "default" and "verified" included.
                options = attachmentOptionsBuilder;
                
                if (watermark != null)
                {
                    options.Watermark(watermark);
                }
            }, ct);

            return result;
        }

        /// <summary>
        /// "default" is always offered. "inline" is added for PDFs, PDF-convertible files and
        /// emails, and "previewInNewTab" is added on top only for Ordinary documents. For example,
        /// a convertible file on an Ordinary document gets all three modes; on any other
        /// classification it gets default and inline.
        /// </summary>
        protected DownloadAttachmentQueryViewDTO CreateDraft(Attachment attachment, TDocument document, Profile profile)
        {
            var viewDto = new DownloadAttachmentQueryViewDTO
            {
                DocumentId = document.Id,
                DocumentTypeId = document.Type.Id,
                ProfileId = profile.Id,
                AttachmentId = attachment.Id,
                
                AvailableDownloadModes = {"default"},
            };
            
            if (attachment.IsPdfDocument() || fileConverter.CanConvertToPdf(attachment) || attachment.IsEmail())
            {
                viewDto.AvailableDownloadModes.Add("inline");

                if (document.SecurityClassification == SecurityClassification.Ordinary)
                {
                    viewDto.AvailableDownloadModes.Add("previewInNewTab");
                }
            }
            
            // An extension is set only when an inline preview exists; otherwise it stays null.
            viewDto.PreviewExtension =
                viewDto.AvailableDownloadModes.Contains("inline")
                ? GetPreviewExtension(attachment, document) 
                : null;

            return viewDto;
        }

        /// <summary>
        /// A watermarked, PDF-convertible attachment previews as ".pdf". Otherwise an image keeps
        /// its own extension ("scan.png" gives ".png"), and everything else previews as ".pdf".
        /// This check looks only at the document's own watermark text, not at the configured text
        /// or the restricted-download rule that Download uses.
        /// </summary>
        private string GetPreviewExtension(Attachment attachment, TDocument document)
        {
            // Определяем файл, который показываем.
            if (document.GetWatermarkText(User, watermarkConfiguration) != null &&
                fileConverter.CanConvertToPdf(attachment))
            {
                return ".pdf";
            }
            
            if (attachment.IsImage())
            {
                return Path.GetExtension(attachment.FileName);
            }

            return ".pdf";
        }

        protected void Validate(DownloadAttachmentQueryViewDTO query, DownloadAttachmentQueryViewDTO draft)
        {
            if (draft == null) throw new ValidationException("Вложение не найдено");
            // The requested mode must match one of the draft's mode strings exactly.
            if (!draft.AvailableDownloadModes.Contains(query.DownloadMode))
                throw new ValidationException("Скачивание не доступно");
        }

        /// <summary>
        /// The builder is returned unchanged only when all four hold: the attachment has published
        /// scratches, it is an image, the document is Ordinary and no watermark applies. In every
        /// other case the download is switched to inline with the document's scratches.
        /// </summary>
        private AttachmentDownloadOptionsBuilder GetPreviewBuilder(AttachmentDownloadOptionsBuilder attachmentOptionsBuilder, Attachment attachment, TDocument document, WatermarkText watermark)
        {
            // Если есть приложенная отметка, то отдаем как есть для отрисовки на клиенте.
            // если нет, то работаем как обычно.
            var withScratchOnImage =
                document.GetAttachmentPublishedScratches(attachment.Id).Any() &&
                attachment.IsImage() &&
                document.SecurityClassification == SecurityClassification.Ordinary &&
                watermark == null;

            return withScratchOnImage
                ? attachmentOptionsBuilder
                : attachmentOptionsBuilder.Inline().Scratch(document, null);
        }

        /// <summary>
        /// A document type that disallows verified copies stops the check before the overridable
        /// rule runs, so overrides cannot bypass it.
        /// </summary>
        protected bool CanDownloadVerified(Attachment attachment, TDocument document, Profile profile)
        {
            if (document.Type.CanGetVerifiedDocument == false) return false;

            return CanDownloadVerifiedInternal(attachment, document, profile);
        }
        
        /// <summary>
        /// By default a verified copy needs at least one approvement slot, at least one
        /// implementation slot, and a Completed, InProcess or Suspended state.
        /// </summary>
        protected virtual bool CanDownloadVerifiedInternal(Attachment attachment, TDocument document, Profile profile)
        {
            return document.Approvement.Any() 
                   && document.Implementation.Any() 
                   && document.State.In(DocumentState.Completed, DocumentState.InProcess, DocumentState.Suspended);
        }
    }
}

/*
 * Generates a PDF/A rendering of a document for signing with an electronic signature and returns
 * it as an uploaded attachment. The handler runs only when some approvement slot of the document
 * requires a digital signature and the caller's profile currently has an accept command on such a
 * slot. The template resolved for the document is flagged for digital signing and PDF/A conversion
 * before the template service renders it. The non-generic class binds the handler to the plain
 * Document type.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.View.DTO.Queries.Documents;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.DocumentParts;
using Demands.Services.Exceptions;
using Demands.Services.Templates;

namespace Demands.Application.View.QueryHandlers.Documents
{
    /// <summary>
    /// Генерация документа для подписывания электронной подписью.
    /// </summary>
    public class DownloadForDigitalSigningDocumentQueryViewHandler : DownloadForDigitalSigningDocumentQueryViewHandler<Document>
    {
        /// <summary>
        /// Forwards every dependency unchanged to the generic handler.
        /// </summary>
        public DownloadForDigitalSigningDocumentQueryViewHandler(IDocumentService documentService, IUserService userService, IAttachmentService attachmentService, IDocumentTemplateService documentTemplateService, DocumentPartResolver partProvider) : base(documentService, userService, attachmentService, documentTemplateService, partProvider)
        {
        }
    }
    
    /// <summary>
    /// Генерация документа для подписывания электронной подписью.
    /// </summary>
    public abstract class DownloadForDigitalSigningDocumentQueryViewHandler<TDocument> : DocumentQueryViewHandler<DownloadForDigitalSigningDocumentQueryViewDTO, TDocument> where TDocument : Document
    {
        private readonly IAttachmentService attachmentService;
        private readonly IDocumentTemplateService documentTemplateService;
        private readonly DocumentPartResolver partProvider;

        protected DownloadForDigitalSigningDocumentQueryViewHandler(IDocumentService documentService, IUserService userService, IAttachmentService attachmentService, IDocumentTemplateService documentTemplateService, DocumentPartResolver partProvider) : base(documentService, userService)
        {
            this.attachmentService = attachmentService;
            this.documentTemplateService = documentTemplateService;
            this.partProvider = partProvider;
        }

        /// <summary>
        /// The cheap check on the approvement slots runs first, so the command lookup happens only
        /// when some slot needs a digital signature. A document whose signature-required slot
        /// belongs to someone else, while the profile's accept command sits on a plain slot, still
        /// returns false.
        /// </summary>
        protected override bool CanExecute(TDocument document, Demands.Core.Model.Profiles.Profile profile)
        {
            var hasDigitalSignatureRequired = document.Approvement.Any(x => x.DigitalSignatureRequired);
            
            if (!hasDigitalSignatureRequired)
            {
                return false;
            }
            
            // Gathers the accept-document command blanks this profile may run on the document;
            // each one carries the slot it would sign.
            var commands = DocumentService.GetCommandsBlanksFor<Core.Model.Commands.Documents.AcceptDocumentCommand>(document, profile);
            
            return commands.Any(x => x.Slot.DigitalSignatureRequired);
        }

        protected override async Task<object> ExecuteAsync(DownloadForDigitalSigningDocumentQueryViewDTO query, TDocument document, CancellationToken ct)
        {
            // The file name comes from the document number; number "A-15" gives "A-15.pdf".
            var fileName = $"{document.Number}.pdf";
            var template = partProvider.ResolveDocumentTemplate(document);
            
            // Both flags must be set before GetPdfAsync, because the rendered output depends on
            // them.
            template.IsDigitalSigning = true;
            template.ConvertToPdfA = true;
            
            var stream = await documentTemplateService.GetPdfAsync(template, ct);

            // The rendered stream is stored through the attachment service, and the returned file
            // object is what the query yields.
            var attachmentFile = await attachmentService.Upload(fileName, stream, ct);
            
            // Rewinds to the start so that whatever reads the returned file gets the whole
            // content, wherever the upload left the position.
            attachmentFile.FileStream.Seek(0, SeekOrigin.Begin);

            return attachmentFile;
        }
    }
}

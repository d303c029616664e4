/*
 * Replaces a document's scanned copy with a PDF attachment. It applies only to documents
 * implementing IHaveScannedDocument. Even then, a subclass must override CanExecuteInternal,
 * because the default refuses. FillBlank prefills the current scan, Validate requires a file name
 * ending in ".pdf", and Execute loads the attachment by id through the attachment service.
 */
using System.Threading.Tasks;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Attachments;
using Demands.Services.Exceptions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents
{
	public abstract class AttachScannedDocumentAction<TDocument> : DocumentAction<AttachScannedDocumentCommand, TDocument>
		where TDocument : Document
	{
		
		private static IAttachmentService Attachments => Service<IAttachmentService>.GetInstance();

		protected sealed override async Task ExecuteAsync(AttachScannedDocumentCommand args, TDocument document)
		{
			IHaveScannedDocument doc = (IHaveScannedDocument)document;
			// When the document has no scan yet, the right side is null, so any incoming id
			// differs and the attachment is loaded. The same id is a no-op.
			if (args.ScannedDocument.Id != doc.ScannedDocument?.Id)
			{
				Attachment newAttachment = await Attachments.GetAttachment(args.ScannedDocument.Id);
				doc.ScannedDocument = newAttachment;
			}
		}

		protected sealed override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
		{
			if (document is not IHaveScannedDocument)
			{
				return false;
			}
			return CanExecuteInternal(document, profile, context);
		}

		protected virtual bool CanExecuteInternal(TDocument document, Profile profile, IProfileContext context)
		{
			return false;
		}

		protected sealed override void Validate(AttachScannedDocumentCommand args, TDocument document)
		{
			if (args.ScannedDocument == null)
			{
				throw new ValidationException("Скан документа не может быть пустым");
			}
			// Lower-casing first lets "Scan.PDF" pass as well as "scan.pdf".
			if (!args.ScannedDocument.FileName.ToLower().EndsWith(".pdf"))
			{
				throw new ValidationException("Формат приложенного файла должен быть с расширением \".pdf\"");
			}
		}

		protected override void FillBlank(AttachScannedDocumentCommand command, TDocument document)
		{
			command.ScannedDocument = ((IHaveScannedDocument)document).ScannedDocument;
		}
	}
}

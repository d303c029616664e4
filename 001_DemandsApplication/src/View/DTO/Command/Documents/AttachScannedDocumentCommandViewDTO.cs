/*
 * Command to attach a scanned copy to a document, carrying that single attachment.
 */
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class AttachScannedDocumentCommandViewDTO : DocumentCommandViewDTO<AttachScannedDocumentCommand>
    {
        public AttachmentViewDTO ScannedDocument { get; set; }
    }
}

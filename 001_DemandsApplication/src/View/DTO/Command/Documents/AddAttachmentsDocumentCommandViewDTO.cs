/*
 * Command to add attachments to a document; the constructor creates the list empty, so it is not
 * null right after construction.
 */
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class AddAttachmentsDocumentCommandViewDTO : DocumentCommandViewDTO<AddAttachmentsDocumentCommand>
    {
        public List<AttachmentViewDTO> Attachments { get; set; }

        public AddAttachmentsDocumentCommandViewDTO()
        {
            Attachments = new List<AttachmentViewDTO>();
        }
    }
}

/*
 * Command to add receivers to a document, carrying the document type, the receivers to add and the
 * receivers already present.
 */
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class AddReceiversDocumentCommandViewDTO : DocumentCommandViewDTO<AddReceiversDocumentCommand>
    {
        public DocumentTypeViewDTO DocumentType { get; set; }

        public List<AppointmentViewDTO> Receivers { get; set; }

        public List<AppointmentViewDTO> ExistingReceivers { get; set; }

        public AddReceiversDocumentCommandViewDTO()
        {
            // Both lists start empty, so new and existing receivers can be appended without null
            // checks.
            Receivers = new List<AppointmentViewDTO>();
            ExistingReceivers = new List<AppointmentViewDTO>();
        }
    }
}

/*
 * Form data for editing one implementation slot: the slot, its implementor, the text and title, a
 * nullable deadline and attachments.
 */
using System;
using System.Collections.Generic;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class EditImplementationSlotDocumentCommandViewDTO : DocumentCommandViewDTO<EditImplementationSlotDocumentCommand>
    {
        public ImplementationSlotViewDTO Slot { get; set; }
 
        public AppointmentViewDTO Implementor { get; set; }
        
        public string Text { get; set; }

        public string Title { get; set; }

        public DateTime? Deadline { get; set; }

        public List<AttachmentViewDTO> Attachments { get; set; }

        /// <summary>
        /// Only Attachments is preset to an empty list. Slot, Implementor, Text and Title stay null
        /// until they are set.
        /// </summary>
        public EditImplementationSlotDocumentCommandViewDTO()
        {
            Attachments = new List<AttachmentViewDTO>();
        }
    }
}

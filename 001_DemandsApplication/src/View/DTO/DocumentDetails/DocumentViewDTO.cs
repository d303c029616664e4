/*
 * Core document data for display: identity, text, state as a string, deadline, creation date,
 * security classification, author, type, attachments, custom fields and a reference to a related
 * document.
 */
using Demands.Application.View.DTO.Employees;
using System;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.DocumentDetails
{
    public class DocumentViewDTO : ViewDTO
    {
        public Guid Id { get; set; }

        public string Number { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public string State { get; set; }

        /// <summary>
        /// Deadline is nullable but CreateDate is not, so an unset CreateDate reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? Deadline { get; set; }

        public DateTime CreateDate { get; set; }

        public AcquaintanceDistributionViewDTO AcquaintanceDistribution { get; set; } = new();

        public EnumValueViewDTO SecurityClassification { get; set; }

        public string SecurityClassificationNumber { get; set; }

        public DocumentInfoViewDTO Request { get; set; }

        public List<string> ReceiversOrgUnits { get; set; }

        public AppointmentViewDTO Author { get; set; }

        public DocumentTypeViewDTO DocumentType { get; set; }

        public List<AttachmentViewDTO> Attachments { get; set; }

        public Dictionary<string, object> CustomFields { get; set; }

        /// <summary>
        /// Attachments and receiver org units start empty and AcquaintanceDistribution is created
        /// by its initializer, but CustomFields is not initialised here, unlike in
        /// DocumentInfoViewDTO, so it may be null.
        /// </summary>
        public DocumentViewDTO()
        {
            Attachments = new List<AttachmentViewDTO>();
            ReceiversOrgUnits = new List<string>();
        }
    }
}

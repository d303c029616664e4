/*
 * Short document reference: id, title, type id and number, plus custom fields in a string-keyed
 * dictionary of untyped values that starts empty and compares keys case-sensitively by default.
 */
using System;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.DocumentDetails
{
    public class DocumentInfoViewDTO : ViewDTO
    {
        public Guid Id { get; set; }

        public string Title { get; set; }

        public Guid TypeId { get; set; }

        public string Number { get; set; }

        public Dictionary<string, object> CustomFields { get; set; }

        public DocumentInfoViewDTO()
        {
            CustomFields = new Dictionary<string, object>();
        }
    }
}

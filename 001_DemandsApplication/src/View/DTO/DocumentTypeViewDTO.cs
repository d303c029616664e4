/*
 * Describes a document type by id, name, category and description.
 */
using System;

namespace Demands.Application.View.DTO
{
    public class DocumentTypeViewDTO : ViewDTO
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }
    }
}

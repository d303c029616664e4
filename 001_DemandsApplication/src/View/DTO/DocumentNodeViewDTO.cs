/*
 * Represents a document as a node with a title, subtitle and parent ids. The parent list defaults
 * to an empty array rather than null.
 */
using System;
using System.Collections.Generic;

namespace Demands.Application.View.DTO
{
    public class DocumentNodeViewDTO : ViewDTO
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        
        public IReadOnlyCollection<Guid> ParentIds { get; set; } = Array.Empty<Guid>();
    }
}

/*
 * File attachment with an id, name, extension and a size stored as a long; it may reference
 * another attachment of the same document and can hold nested attachments.
 */
using System;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.DocumentDetails
{
    public class AttachmentViewDTO : ViewDTO
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Extension { get; set; }

        public long FileSize { get; set; }

        public AttachmentViewDTO SameDocumentAttachment { get; set; }
        
        public IReadOnlyList<AttachmentViewDTO> NestedAttachments { get; set; }

        public AttachmentViewDTO()
        {
            // Assigned a mutable List but exposed as IReadOnlyList, so consumers of the property
            // see the nested attachments as read-only.
            NestedAttachments = new List<AttachmentViewDTO>();
        }
    }
}

/*
 * Records one access event on a document: the profile that acted, the event kind and its time, and
 * optionally the attachment by ID and name.
 */
using Demands.Core.Model;
using System;

namespace Demands.Core.Data.DTO
{
    public class DocumentAccessHistoryItemDataDTO : EntityDataDTO
    {
        public ProfileDataDTO Profile { get; set; }

        public DocumentAccessEvent Event { get; set; }

        public DateTime Time { get; set; }

        public Guid? AttachmentId { get; set; }

        public string AttachmentName { get; set; }
    }
}

/*
 * Attachments sent in one discussion message, with the send date and the sender profile; the
 * download query list starts empty, while Attachments is not initialised and may be null.
 */
using Demands.Application.View.DTO.DocumentDetails;
using System;
using System.Collections.Generic;
using Demands.Application.View.DTO.Queries.Discussion;
using Demands.Application.View.DTO.User;

namespace Demands.Application.View.DTO.Discussion
{
    public class DiscussionMessageAttachmentsViewDTO : ViewDTO
    {
        public DateTime CreateDate { get; set; }

        public ProfileViewDTO SenderProfile { get; set; }

        public List<AttachmentViewDTO> Attachments { get; set; }

        public List<DownloadDiscussionAttachmentQueryViewDTO> DownloadAttachmentQueries { get; set; } = new();
    }
}

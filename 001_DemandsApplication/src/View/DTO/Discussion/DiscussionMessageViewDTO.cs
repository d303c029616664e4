/*
 * Discussion message on a document, holding its text, timestamps, read flags, sender, receivers,
 * attachments and attachment download queries. It can quote another message of the same type, so
 * quotes can nest. It also carries edit and delete command DTOs, which stay null unless assigned.
 */
using Demands.Application.View.DTO.Command.Discussion;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Queries.Discussion;
using Demands.Application.View.DTO.User;
using System;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Discussion
{
    public class DiscussionMessageViewDTO : ViewDTO
    {
        public Guid Id { get; set; }

        public string Text { get; set; }

        public DateTime CreateTime { get; set; }

        public DateTime? UpdateTime { get; set; }

        public DateTime? DeleteTime { get; set; }

        public bool IsRead { get; set; }

        public bool IsReadByMyself { get; set; }

        public Guid DocumentId { get; set; }

        public ProfileViewDTO SenderProfile { get; set; }

        public List<DiscussionMessageReceiverViewDTO> Receivers { get; set; }

        public List<AttachmentViewDTO> Attachments { get; set; }

        public List<DownloadDiscussionAttachmentQueryViewDTO> DownloadAttachmentQueries { get; set; } = new();

        /// <summary>
        /// A null Quote means nothing is quoted; nothing in this class limits how deeply quotes
        /// nest.
        /// </summary>
        public DiscussionMessageViewDTO Quote { get; set; }

        public EditDiscussionMessageCommandViewDTO EditDiscussionMessageCommand { get; set; }

        public DeleteDiscussionMessageCommandViewDTO DeleteDiscussionMessageCommand { get; set; }
        
        public DiscussionMessageViewDTO()
        {
            // Receivers and Attachments start empty and the property initializer does the same for
            // download queries, so all three lists are non-null after construction.
            Receivers = new List<DiscussionMessageReceiverViewDTO>();
            Attachments = new List<AttachmentViewDTO>();
        }
    }
}

/*
 * Carries an edit to a discussion message: which message, its new text and its attachment list.
 */
using System;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Command.Discussion
{
	public class EditDiscussionMessageCommandViewDTO : CommandViewDTO
	{
		public Guid MessageId { get; set; }

		public string Text { get; set; }

		public List<Demands.Application.View.DTO.DocumentDetails.AttachmentViewDTO> Attachments { get; set; }
	}
}

/*
 * Carries the identifier of the discussion message to delete.
 */
using System;

namespace Demands.Application.View.DTO.Command.Discussion
{
	public class DeleteDiscussionMessageCommandViewDTO : CommandViewDTO
	{
		public Guid MessageId { get; set; }
	}
}

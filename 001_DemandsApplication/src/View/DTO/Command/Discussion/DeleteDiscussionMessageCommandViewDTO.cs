using System;
using Demands.Core.Model.Commands.Discussion;

namespace Demands.Application.View.DTO.Command.Discussion
{
	public class DeleteDiscussionMessageCommandViewDTO : CommandViewDTO
	{
		public Guid MessageId { get; set; }
	}
}

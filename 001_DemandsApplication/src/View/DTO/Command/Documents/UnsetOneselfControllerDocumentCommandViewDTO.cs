/*
 * View form of removing oneself as a controller, identified by task and seat, with an optional
 * comment through IHaveComment.
 */
using System;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Application.View.DTO.Signatures;

namespace Demands.Application.View.DTO.Command.Documents
{
	public class UnsetOneselfControllerDocumentCommandViewDTO : DocumentCommandViewDTO<UnsetOneselfControllerDocumentCommand>, IHaveComment
	{
		public Guid TaskId { get; set; }

		public Guid SeatId { get; set; }

		public string Comment { get; set; }
	}
}

/*
 * View form of the verify command: the implementation slots being verified and a comment through
 * IHaveComment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Signatures;

namespace Demands.Application.View.DTO.Command.Documents
{
	public sealed class VerifyDocumentCommandViewDTO : DocumentCommandViewDTO<VerifyDocumentCommand>, IHaveComment
	{
		/// <summary>
		/// Takes the task of the first slot only. It is null when the list is empty or the first
		/// slot is null.
		/// </summary>
		public Guid? TaskId => Slots.FirstOrDefault()?.TaskId;

		public List<ImplementationSlotViewDTO> Slots { get; set; } = new List<ImplementationSlotViewDTO>();

		public string Comment { get; set; }
	}
}

/*
 * View form of removing oneself as an implementor of an implementation slot, with a comment
 * through IHaveComment.
 */
using System;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Application.View.DTO.Signatures;

namespace Demands.Application.View.DTO.Command.Documents
{
	public class UnsetOneselfImplementorDocumentCommandViewDTO : DocumentCommandViewDTO<UnsetOneselfImplementorDocumentCommand>, IHaveComment
	{
		/// <summary>
		/// Derived from the slot, so it is null whenever Slot is unset.
		/// </summary>
		public Guid? TaskId => Slot?.TaskId;

		public ImplementationSlotViewDTO Slot { get; set; }

		public string Comment { get; set; }
	}
}

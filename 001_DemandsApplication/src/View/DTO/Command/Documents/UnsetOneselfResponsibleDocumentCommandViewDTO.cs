/*
 * View form of removing oneself as a responsible, acting under either an implementation slot or
 * the granter's delegation, with a comment.
 */
using System;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Application.View.DTO.Signatures;

namespace Demands.Application.View.DTO.Command.Documents
{
	public class UnsetOneselfResponsibleDocumentCommandViewDTO : DocumentCommandViewDTO<UnsetOneselfResponsibleDocumentCommand>, IHaveComment
	{
		/// <summary>
		/// Same precedence as in the set-responsibles DTO: the delegation's task first, then the
		/// slot's, otherwise null.
		/// </summary>
		public Guid? TaskId => GranterDelegation?.TaskId ?? Slot?.TaskId;

		public ImplementationSlotViewDTO Slot { get; set; }

		public ImplementationDelegationViewDTO GranterDelegation { get; set; }

		public string Comment { get; set; }
	}
}

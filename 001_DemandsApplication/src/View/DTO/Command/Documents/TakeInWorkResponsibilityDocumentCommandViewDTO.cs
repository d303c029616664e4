/*
 * View form of taking on a responsibility. It holds the slot or delegation it acts under, optional
 * nested acquaintance, set-responsibles, mark-ready and implement commands, and nullable insist
 * flags.
 */
using System;
using Demands.Core.Model.Commands.Documents;
using Demands.Application.View.DTO.Signatures;

namespace Demands.Application.View.DTO.Command.Documents
{
	public class TakeInWorkResponsibilityDocumentCommandViewDTO : DocumentCommandViewDTO<TakeInWorkResponsibilityDocumentCommand>
	{
		/// <summary>
		/// The delegation's task takes precedence over the slot's; when both are null, TaskId is
		/// null.
		/// </summary>
		public Guid? TaskId => Delegation?.TaskId ?? Slot?.TaskId;

		public ImplementationSlotViewDTO Slot { get; set; }

		public ImplementationDelegationViewDTO Delegation { get; set; }

		public AcquaintanceWithDocumentCommandViewDTO AcquaintanceWithCommand { get; set; }

		public SetResponsiblesDocumentCommandViewDTO SetResponsiblesCommand { get; set; }

		public bool? InsistOnMarkingAsReadyForImplement { get; set; }

		public MarkAsReadyForImplementDocumentCommandViewDTO MarkAsReadyForImplementCommand { get; set; }

		public bool? InsistOnImplementing { get; set; }

		public ImplementDocumentCommandViewDTO ImplementCommand { get; set; }
	}
}

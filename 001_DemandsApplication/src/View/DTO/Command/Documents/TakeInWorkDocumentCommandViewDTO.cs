/*
 * View form of the take-in-work command, with the implementation slot it acts on and optional
 * nested acquaintance, set-responsibles and implement commands.
 */
using System;
using Demands.Core.Model.Commands.Documents;
using Demands.Application.View.DTO.Signatures;

namespace Demands.Application.View.DTO.Command.Documents
{
	public sealed class TakeInWorkDocumentCommandViewDTO : DocumentCommandViewDTO<TakeInWorkDocumentCommand>
	{
		/// <summary>
		/// Null when no slot is set.
		/// </summary>
		public Guid? TaskId => Slot?.TaskId;

		public ImplementationSlotViewDTO Slot { get; set; }

		public AcquaintanceWithDocumentCommandViewDTO AcquaintanceWithCommand { get; set; }

		public SetResponsiblesDocumentCommandViewDTO SetResponsiblesCommand { get; set; }

		public bool? InsistOnImplementing { get; set; }

		public ImplementDocumentCommandViewDTO ImplementCommand { get; set; }
	}
}

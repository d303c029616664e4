/*
 * View form of the set-responsibles command. It holds the responsibles to assign, the
 * implementation slot or granter delegation the assignment is made under, and nullable flags that
 * the shown code never reads. A SetResponsiblesDocumentCommandViewDTO nests in the accept and
 * take-in-work DTOs as an optional follow-up.
 */
using System;
using System.Collections.Generic;
using Demands.Core.Model.Commands.Documents;
using Demands.Application.View.DTO.Signatures;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.OrgGroups;

namespace Demands.Application.View.DTO.Command.Documents
{
	public class SetResponsiblesDocumentCommandViewDTO : DocumentCommandViewDTO<SetResponsiblesDocumentCommand>, IDisplayCollapsedAfterDelegation
	{
		/// <summary>
		/// Starts as an empty list, so a freshly created DTO can be appended to without a null
		/// check.
		/// </summary>
		public List<ResponsibleViewDTO> Responsibles { get; set; } = new List<ResponsibleViewDTO>();

		/// <summary>
		/// Prefers the granter delegation's task and falls back to the slot's. It is null when both
		/// are absent.
		/// </summary>
		public Guid? TaskId => GranterDelegation?.TaskId ?? Slot?.TaskId;

		public bool AutoImplement { get; set; }

		public ImplementationSlotViewDTO Slot { get; set; }

		public ImplementationDelegationViewDTO GranterDelegation { get; set; }

		public bool? CanSetMultipleResponsibles { get; set; }

		public bool? CanSetAutoImplement { get; set; }

		public bool? CanSetAllowImplement { get; set; }

		public bool? DefaultAllowDelegateOnBehalfOfGranter { get; set; }

		/// <summary>
		/// One responsible to assign, identified by an appointment, an org unit or an org group,
		/// along with that assignment's deadline, delegation text, comment and permission flags.
		/// </summary>
		public class ResponsibleViewDTO : ViewDTO
		{
			public Guid? DelegationId { get; set; }

			public AppointmentViewDTO Appointment { get; set; }

			public OrgUnitViewDTO OrgUnit { get; set; }

			public OrgGroupViewDTO OrgGroup { get; set; }

			public DateTime? Deadline { get; set; }

			public string DelegationTitle { get; set; }

			public string DelegationText { get; set; }

			public string Comment { get; set; }

			public bool AllowImplement { get; set; }

			public bool AllowDelegateOnBehalfOfGranter { get; set; }

			public bool? IsAlreadyImplementing { get; set; }
		}
	}
}

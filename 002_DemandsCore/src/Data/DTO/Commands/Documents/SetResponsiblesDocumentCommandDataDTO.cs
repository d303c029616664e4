/*
 * Carries the data for SetResponsiblesDocumentCommand. It holds an implementation slot, the
 * granter's delegation, an AutoImplement flag, and a list of responsibles each described by a
 * ResponsibleDataDTO. It also holds the delegations removed and created. Property initializers
 * create all three lists empty, while Slot and GranterDelegation stay null until set.
 */
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Security.Principal;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class SetResponsiblesDocumentCommandDataDTO : DocumentCommandDataDTO<SetResponsiblesDocumentCommand>
    {
        #region " Properties "
        public bool AutoImplement { get; set; }

        public ImplementationSlotDataDTO Slot { get; set; }

        public ImplementationDelegationDataDTO GranterDelegation { get; set; }

        public List<ResponsibleDataDTO> Responsibles { get; set; } = new List<ResponsibleDataDTO>();

        public List<ImplementationDelegationDataDTO> RemovedDelegations { get; set; } = new List<ImplementationDelegationDataDTO>();

        public List<ImplementationDelegationDataDTO> NewDelegations { get; set; } = new List<ImplementationDelegationDataDTO>();

        /// <summary>
        /// One requested responsible together with its permission flags, delegation title and text,
        /// comment and optional deadline.
        /// </summary>
        public class ResponsibleDataDTO
        {
            /// <summary>
            /// Every id here is nullable, so a responsible can carry any mix of delegation,
            /// appointment, org unit or org group ids. Nothing in this class enforces which ones
            /// are set.
            /// </summary>
            public Guid? DelegationId { get; set; }

            public Guid? ResponsibleAppointmentId { get; set; }

            public Guid? ResponsibleOrgUnitId { get; set; }

            public Guid? ResponsibleOrgGroupId { get; set; }

            public bool AllowImplement { get; set; }

            public bool AllowDelegateOnBehalfOfGranter { get; set; }
            public string DelegationTitle { get; set; }
            public string DelegationText { get; set; }
            public string Comment { get; set; }

            /// <summary>
            /// This is nullable, so null means no deadline was given for this responsible.
            /// </summary>
            public DateTime? Deadline { get; set; }

            public bool AllowAssignOneself { get; set; }

        }
        #endregion
    }
}

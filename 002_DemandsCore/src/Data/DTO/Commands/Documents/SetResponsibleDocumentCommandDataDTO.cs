/*
 * Carries the data for SetResponsibleDocumentCommand, which names one responsible by appointment.
 * It holds the slot, the permission flags, a comment, an optional deadline, the delegations
 * removed and the new delegation.
 */
using System;
using System.Collections.Generic;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class SetResponsibleDocumentCommandDataDTO : DocumentCommandDataDTO<SetResponsibleDocumentCommand>
    {
        #region " Properties "

        public ImplementationSlotDataDTO Slot { get; set; }

        /// <summary>
        /// This is a non-nullable Guid, so an unset value reads as Guid.Empty.
        /// </summary>
        public Guid ResponsibleAppointmentId { get; set; }

        public bool AllowImplement { get; set; }

        public bool AllowDelegateOnBehalfOfGranter { get; set; }

        public string Comment { get; set; }

        /// <summary>
        /// This is nullable, so null means no deadline was given.
        /// </summary>
        public DateTime? Deadline { get; set; }

        public bool AllowAssignOneself { get; set; }

        public List<ImplementationDelegationDataDTO> RemovedDelegations { get; set; }

        public ImplementationDelegationDataDTO NewDelegation { get; set; }
        #endregion
        public SetResponsibleDocumentCommandDataDTO() : base()
        {
            // Only RemovedDelegations starts empty. Slot and NewDelegation stay null until set.
            RemovedDelegations = new List<ImplementationDelegationDataDTO>();
        }
    }

}

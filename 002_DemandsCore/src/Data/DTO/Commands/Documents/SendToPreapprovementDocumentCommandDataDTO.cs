/*
 * Carries the data for SendToPreapprovementDocumentCommand. It holds an approvement slot, the
 * requested preapprovers, and the preapprovement slots added and removed by the command. The
 * constructor creates every list empty, but ApprovementSlot stays null until a caller sets it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Security.Claims;
using System.Security.Principal;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using System;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class SendToPreapprovementDocumentCommandDataDTO : DocumentCommandDataDTO<SendToPreapprovementDocumentCommand>
    {
        #region " Properties "
        public ApprovementSlotDataDTO ApprovementSlot { get; set; }
        /// <summary>
        /// Each entry pairs one appointment id with its own comment, so different preapprovers can
        /// get different comments.
        /// </summary>
        public List<PreapproverDataDTO> Preapprovers { get; set; }
        public List<PreapprovementSlotDataDTO> AddedPreapprovementSlots { get; set; }
        public List<PreapprovementSlotDataDTO> RemovedPreapprovementSlots { get; set; }

        /// <summary>
        /// Nested helper type used only as the element type of Preapprovers. It has no constructor,
        /// so AppointmentId defaults to Guid.Empty and Comment to null.
        /// </summary>
        public class PreapproverDataDTO
        {
            public Guid AppointmentId { get; set; }
            public string Comment { get; set; }
        }
        #endregion
        public SendToPreapprovementDocumentCommandDataDTO() : base()
        {
            // All three lists start empty.
            Preapprovers = new List<PreapproverDataDTO>();
            AddedPreapprovementSlots = new List<PreapprovementSlotDataDTO>();
            RemovedPreapprovementSlots = new List<PreapprovementSlotDataDTO>();
        }
    }

}

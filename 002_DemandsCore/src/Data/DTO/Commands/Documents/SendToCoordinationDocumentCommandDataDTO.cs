/*
 * Carries the data for SendToCoordinationDocumentCommand: a coordinator appointment id, a scratch
 * list and the new empowerment slot.
 */
using System.Security.Authentication;
using System.Security.Principal;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using System;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class SendToCoordinationDocumentCommandDataDTO : DocumentCommandDataDTO<SendToCoordinationDocumentCommand>
    {
        #region " Properties "

        /// <summary>
        /// This is a non-nullable Guid, so an unset id reads as Guid.Empty.
        /// </summary>
        public Guid CoordinatorAppointmentId { get; set; }
        public ScratchListDataDTO ScratchList { get; set; }
        public EmpowermentSlotDataDTO NewSlot { get; set; }
        #endregion
    }
}

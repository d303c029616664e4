/*
 * Carries the data for SendToAcquaintanceDocumentCommand: an approvement slot, the target
 * appointment ids, a comment and the acquaintance slots created.
 */
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using System;
using System.Collections.Generic;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public sealed class SendToAcquaintanceDocumentCommandDataDTO : DocumentCommandDataDTO<SendToAcquaintanceDocumentCommand>
    {
        #region " Properties "

        public ApprovementSlotDataDTO Slot { get; set; }

        public List<Guid> AcquaintanceAppointmentsIds { get; set; }

        public string Comment { get; set; }

        public List<AcquaintanceSlotDataDTO> NewAcquaintanceSlots { get; set; }
        #endregion
        public SendToAcquaintanceDocumentCommandDataDTO() : base()
        {
            // Only the two lists are created here, each empty. Slot and Comment stay null until
            // set.
            AcquaintanceAppointmentsIds = new List<Guid>();
            NewAcquaintanceSlots = new List<AcquaintanceSlotDataDTO>();
        }

    }

}

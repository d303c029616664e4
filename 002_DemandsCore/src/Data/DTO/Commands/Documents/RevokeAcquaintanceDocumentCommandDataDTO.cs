/*
 * Carries the data for RevokeAcquaintanceDocumentCommand: a list of appointment ids and the
 * acquaintance slots revoked.
 */
using System.Security.Authentication;
using System.Security.Principal;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using System;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class RevokeAcquaintanceDocumentCommandDataDTO : DocumentCommandDataDTO<RevokeAcquaintanceDocumentCommand>
    {
        #region " Properties "

        public List<Guid> AcquaintanceAppointmentsIds { get; set; }

        public List<AcquaintanceSlotDataDTO> RevokedSlots { get; set; }
        #endregion
        public RevokeAcquaintanceDocumentCommandDataDTO() : base()
        {
            // Both lists start empty, so a revoke that names no appointments yields empty lists
            // instead of null.
            AcquaintanceAppointmentsIds = new List<Guid>();
            RevokedSlots = new List<AcquaintanceSlotDataDTO>();
        }
    }

}

/*
 * Carries the data for RevokeCoordinationDocumentCommand: a list of coordinator appointment ids
 * and the empowerment slots revoked.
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
    public class RevokeCoordinationDocumentCommandDataDTO : DocumentCommandDataDTO<RevokeCoordinationDocumentCommand>
    {
        #region " Properties "
        public List<Guid> CoordinatorsAppointmentsIds { get; set; }
        public List<EmpowermentSlotDataDTO> RevokedSlots { get; set; }
        #endregion
        public RevokeCoordinationDocumentCommandDataDTO() : base()
        {
            // Both lists start empty, so a revoke that names no coordinators yields empty lists
            // instead of null.
            CoordinatorsAppointmentsIds = new List<Guid>();
            RevokedSlots = new List<EmpowermentSlotDataDTO>();
        }
    }

}

/*
 * Carries the data for RevokeSignDocumentCommand: an approvement slot and the approvement
 * delegations revoked with it.
 */
using System.Security.Authentication;
using System.Security.Principal;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public sealed class RevokeSignDocumentCommandDataDTO : DocumentCommandDataDTO<RevokeSignDocumentCommand>
    {
        #region " Properties "
        public ApprovementSlotDataDTO Slot { get; set; }

        public List<ApprovementDelegationDataDTO> RevokedDelegations { get; set; }
        #endregion

        public RevokeSignDocumentCommandDataDTO() : base()
        {
            // Only the delegation list is created here. It starts empty, while Slot stays null
            // until a caller assigns it.
            RevokedDelegations = new List<ApprovementDelegationDataDTO>();
        }
    }
}

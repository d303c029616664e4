/*
 * Carries the data for UnsetOneselfResponsibleDocumentCommand: an implementation slot, the
 * granter's delegation, a comment and the delegations removed.
 */
using System.Security.Authentication;
using System.Security.Principal;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class UnsetOneselfResponsibleDocumentCommandDataDTO : DocumentCommandDataDTO<UnsetOneselfResponsibleDocumentCommand>
    {
        #region " Properties "

        public ImplementationSlotDataDTO Slot { get; set; }

        public ImplementationDelegationDataDTO GranterDelegation { get; set; }

        public string Comment { get; set; }

        public List<ImplementationDelegationDataDTO> RemovedDelegations { get; set; }
        #endregion
        public UnsetOneselfResponsibleDocumentCommandDataDTO() : base()
        {
            // Only the removed-delegations list is created, empty. Slot, GranterDelegation and
            // Comment stay null until a caller assigns them.
            RemovedDelegations = new List<ImplementationDelegationDataDTO>();
        }
    }
}

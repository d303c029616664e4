/*
 * Adds a reason and two permission flags, for approving and for delegating on the granter's
 * behalf, to the base delegation fields.
 */
using Demands.Core.Model.Signatures;

namespace Demands.Core.Data.DTO.Signatures
{
    public class ApprovementDelegationDataDTO : SignatureDelegationDataDTO
    {
        public ApprovementDelegationReason Reason { get; set; }

        public bool AllowApprove { get; set; }

        public bool AllowDelegateOnBehalfOfGranter { get; set; }
    }
}

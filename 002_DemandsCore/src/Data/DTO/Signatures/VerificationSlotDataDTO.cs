/*
 * Describes a verification slot tied to one implementation slot id, with a verification state and
 * a delegation list that starts empty.
 */
using Demands.Core.Model.Signatures;

namespace Demands.Core.Data.DTO.Signatures
{
    public class VerificationSlotDataDTO : SignatureSlotDataDTO
    {
        public Guid ImplementationSlotId { get; set; }
        public VerificationState VerificationState { get; set; }
        public List<VerificationDelegationDataDTO> Delegations { get; set; } = new List<VerificationDelegationDataDTO>();
    }
}

/*
 * Extends the base delegation with a nullable signer org unit and org group, permission and
 * auto-implement flags, a reason and its own signature. It also carries a deadline with a possible
 * postponement, a state, a title, text and a task id.
 */
using Demands.Core.Model.Signatures;

namespace Demands.Core.Data.DTO.Signatures
{
    public class ImplementationDelegationDataDTO : SignatureDelegationDataDTO
    {
        public Guid? SignerOrgUnitId { get; set; }
        public Guid? SignerOrgGroupId { get; set; }
        public bool AllowImplement { get; set; }
        public bool AllowDelegateOnBehalfOfGranter { get; set; }
        public bool AutoImplement { get; set; }
        public bool AllowAssignOneself { get; set; }
        public ImplementationDelegationReason Reason { get; set; }
        public SignatureDataDTO Signature { get; set; }
        /// <summary>
        /// VerificationDelegationDataDTO declares a GranterDelegationId of the same nullable type.
        /// </summary>
        public Guid? GranterDelegationId { get; set; }
        public DateTime? Deadline { get; set; }
        public DeadlinePostponementDataDTO DeadlinePostponement { get; set; }
        /// <summary>
        /// ImplementationState is nullable here but non-nullable on ImplementationSlotDataDTO.
        /// </summary>
        public ImplementationState? ImplementationState { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public Guid? TaskId { get; set; }
    }
}

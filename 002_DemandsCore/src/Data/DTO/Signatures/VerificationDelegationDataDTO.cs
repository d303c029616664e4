/*
 * Adds a nullable granter delegation id to the base delegation fields.
 */
namespace Demands.Core.Data.DTO.Signatures
{
    public class VerificationDelegationDataDTO : SignatureDelegationDataDTO
    {
        public Guid? GranterDelegationId { get; set; }
    }
}

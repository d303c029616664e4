/*
 * Verification slot that adds its state, an optional task id and a delegation list that starts
 * empty.
 */
using Demands.Core.Model.Signatures;
namespace Demands.Application.View.DTO.Signatures;
public class VerificationSlotViewDTO : BaseSignatureSlotViewDTO
{
    public VerificationState VerificationState { get; set; }
    public Guid? ImplementationTaskId { get; set; }
    public List<VerificationDelegationViewDTO> Delegations { get; set; } = [];
}

/*
 * Implementation slot view that adds delegation details, a verification slot, badges and detailed
 * implementor slots; its collections default to empty, and Delegations is typed read-only.
 */
using Demands.Application.View.DTO.DocumentLists;
namespace Demands.Application.View.DTO.Signatures;
public class ImplementationSlotViewDTO : BaseImplementationSlotViewDTO
{
    public bool HasDelegationForProfile { get; set; }
    public Guid? PersonnalDelegationTaskId { get; set; }
    public VerificationSlotViewDTO VerificationSlot { get; set; }
    public IReadOnlyCollection<ImplementationDelegationViewDTO> Delegations { get; set; } = [];
    public List<BadgeViewDTO> Badges { get; set; } = [];
    public IReadOnlyCollection<SignatureSlotViewDTO> DetailedViewImplementors { get; set; } = [];
}

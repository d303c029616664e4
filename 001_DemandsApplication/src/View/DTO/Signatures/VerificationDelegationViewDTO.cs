/*
 * Verification delegation with its signature, dates, signer and granter; ChildDelegation refers to
 * another delegation, so delegations can nest in a chain that ends at null.
 */
using Demands.Application.View.DTO.Employees;
namespace Demands.Application.View.DTO.Signatures;
public class VerificationDelegationViewDTO : ViewDTO
{
    public Guid Id { get; set; }
    public SignatureViewDTO Signature { get; set; }
    public string Comment { get; set; }
    public DateTime Date { get; set; }
    public DateTime? StartDate { get; set; }
    public AppointmentViewDTO Signer { get; set; }
    public AppointmentViewDTO Granter { get; set; }
    public VerificationDelegationViewDTO ChildDelegation { get; set; }
}

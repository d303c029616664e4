/*
 * Implementation delegation: its date, the signer's appointment and the signer's org unit.
 */
using Demands.Application.View.DTO.Employees;
namespace Demands.Application.View.DTO.Signatures;
public class ImplementationDelegationViewDTO : BaseImplementationSlotViewDTO
{
    public DateTime Date { get; set; }
    public AppointmentViewDTO Signer { get; set; }
    public OrgUnitViewDTO SignerOrgUnit { get; set; }
}

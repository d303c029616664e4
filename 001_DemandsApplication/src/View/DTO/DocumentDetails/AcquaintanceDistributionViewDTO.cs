/*
 * Carries the appointments and org units an acquaintance is distributed to; both lists start empty
 * rather than null.
 */
using Demands.Application.View.DTO.Employees;

namespace Demands.Application.View.DTO.DocumentDetails;

public class AcquaintanceDistributionViewDTO : ViewDTO
{
    public List<AppointmentViewDTO> Appointments { get; set; } = new();
    public List<OrgUnitViewDTO> OrgUnits { get; set; } = new();
}

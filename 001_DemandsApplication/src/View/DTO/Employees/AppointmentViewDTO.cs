/*
 * Carries one appointment for display: short and full post names, three org-unit views, the
 * employee holding it and a receiver name.
 */
namespace Demands.Application.View.DTO.Employees;
public class AppointmentViewDTO : ViewDTO
{
    public Guid Id { get; set; }
    public string PostName { get; set; }
    public string FullPostName { get; set; }
    public OrgUnitViewDTO OrgUnit { get; set; }
    public OrgUnitViewDTO OperationOrgUnit { get; set; }
    public OrgUnitViewDTO Organization { get; set; }
    public EmployeeViewDTO Employee { get; set; }
    public string ReceiverName { get; set; }
}

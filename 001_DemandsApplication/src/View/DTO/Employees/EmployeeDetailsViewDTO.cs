/*
 * Extends the basic employee view with short and full post names, an org unit and an organization.
 */
namespace Demands.Application.View.DTO.Employees;
public class EmployeeDetailsViewDTO : EmployeeViewDTO
{
    public string PostName { get; set; }
    public string FullPostName { get; set; }
    public OrgUnitViewDTO OrgUnit { get; set; }
    public OrgUnitViewDTO Organization { get; set; }
}

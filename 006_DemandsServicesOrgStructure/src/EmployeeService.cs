using Demands.Core.Model.Organization;
using Demands.Services.Exceptions;

namespace Demands.Services.OrgStructure;

/// <summary>
/// Employees of the organization view.
/// </summary>
public class EmployeeService(DemandsOrganizationView orgView) : IEmployeeService
{
	public Employee GetEmployee(Guid id) =>
		orgView.Employees.GetValueOrDefault(id) ?? throw new NotFoundException($"Сотрудник {id} не найден");

	public List<Employee> GetEmployees(IEnumerable<Guid> ids) => ids.Select(GetEmployee).ToList();

	/// <summary>
	/// Registered: not fired and able to sign in, by e-mail or domain login.
	/// </summary>
	public bool IsRegistered(Employee employee) =>
		(employee.Email != null && orgView.EmailEmployeeMap.GetValueOrDefault(employee.Email) == employee)
		|| (employee.DomainLogin != null && orgView.DomainLoginEmployeeMap.GetValueOrDefault(employee.DomainLogin) == employee);
}

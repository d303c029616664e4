/*
 * Employee view that also satisfies the core IEmployee contract, so it can go wherever that
 * interface is expected; Phones has no initializer and starts null.
 */
using Demands.Core.Model.Organization;
namespace Demands.Application.View.DTO.Employees;
public class EmployeeViewDTO : ViewDTO, IEmployee
{
    public Guid Id { get; set; }
    public string FirstName { get; set; }
    public string MiddleName { get; set; }
    public string LastName { get; set; }
    public string Email { get; set; }
    public Gender Gender { get; set; }
    public string AvatarUrl { get; set; }
    public List<string> Phones { get; set; }
}

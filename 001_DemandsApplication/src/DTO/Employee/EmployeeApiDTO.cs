/*
 * API form of an employee; it declares no members beyond ApiDTO.
 */
namespace Demands.DTO.Employee;

public class EmployeeApiDTO : ApiDTO
{
}

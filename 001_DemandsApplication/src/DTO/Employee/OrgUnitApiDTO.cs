/*
 * API form of an org unit; it declares no members beyond ApiDTO.
 */
namespace Demands.DTO.Employee;

public class OrgUnitApiDTO : ApiDTO
{
}

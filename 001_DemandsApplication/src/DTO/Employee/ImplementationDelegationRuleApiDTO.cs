/*
 * API form of an implementation delegation rule; it declares no members beyond ApiDTO.
 */
namespace Demands.DTO.Employee;

public class ImplementationDelegationRuleApiDTO : ApiDTO
{
}

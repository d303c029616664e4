/*
 * API form of an approvement delegation rule; it declares no members beyond ApiDTO.
 */
namespace Demands.DTO.Employee;

public class ApprovementDelegationRuleApiDTO : ApiDTO
{
}

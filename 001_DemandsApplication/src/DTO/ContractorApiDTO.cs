/*
 * API form of a contractor; it declares no members beyond ApiDTO.
 */
namespace Demands.DTO;

public class ContractorApiDTO : ApiDTO
{
}

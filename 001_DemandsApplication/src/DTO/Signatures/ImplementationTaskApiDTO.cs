/*
 * API form of an implementation task; it declares no members beyond ApiDTO.
 */
namespace Demands.DTO.Signatures;

public class ImplementationTaskApiDTO : ApiDTO
{
}

/*
 * API form of an implementation delegation; it declares no members beyond ApiDTO.
 */
namespace Demands.DTO.Signatures;

public class ImplementationDelegationApiDTO : ApiDTO
{
}

/*
 * API form of an implementation slot; it declares no members beyond ApiDTO.
 */
namespace Demands.DTO.Signatures;

public class ImplementationSlotApiDTO : ApiDTO
{
}

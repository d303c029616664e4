/*
 * API form of an acquaintance slot; it declares no members beyond ApiDTO.
 */
namespace Demands.DTO.Signatures;

public class AcquaintanceSlotApiDTO : ApiDTO
{
}

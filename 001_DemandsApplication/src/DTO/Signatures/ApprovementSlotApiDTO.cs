/*
 * API form of an approvement slot; it declares no members beyond ApiDTO.
 */
namespace Demands.DTO.Signatures;

public class ApprovementSlotApiDTO : ApiDTO
{
}

/*
 * API form of a scratch list; it declares no members beyond ApiDTO.
 */
namespace Demands.DTO.DocumentDetails;

public class ScratchListApiDTO : ApiDTO
{
}

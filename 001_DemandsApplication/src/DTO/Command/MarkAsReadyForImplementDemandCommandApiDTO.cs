/*
 * API command marking a demand as ready for implementation, with no extra fields.
 */
namespace Demands.DTO.Command;

public class MarkAsReadyForImplementDemandCommandApiDTO : DocumentCommandApiDTO
{
}

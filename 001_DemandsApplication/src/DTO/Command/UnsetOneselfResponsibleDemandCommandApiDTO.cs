/*
 * API command removing the caller's own responsibility for a demand, with no extra fields.
 */
namespace Demands.DTO.Command;

public class UnsetOneselfResponsibleDemandCommandApiDTO : DocumentCommandApiDTO
{
}

/*
 * API command returning a demand to work; it adds no fields to its base command.
 */
namespace Demands.DTO.Command;

public class ReturnToWorkDemandCommandApiDTO : DocumentCommandApiDTO
{
}

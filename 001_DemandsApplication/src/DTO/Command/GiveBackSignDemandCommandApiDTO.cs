/*
 * API command giving a demand's signing back; it adds no fields to its base command.
 */
namespace Demands.DTO.Command;

public class GiveBackSignDemandCommandApiDTO : DocumentCommandApiDTO
{
}

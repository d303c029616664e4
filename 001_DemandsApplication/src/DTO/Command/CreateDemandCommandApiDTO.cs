/*
 * API command creating a demand, with the same fields as the edit command.
 */
namespace Demands.DTO.Command;

public class CreateDemandCommandApiDTO : EditBaseDemandCommandApiDTO
{
}

/*
 * API command editing a demand, with the same fields as the create command.
 */
namespace Demands.DTO.Command;

public class EditDemandCommandApiDTO : EditBaseDemandCommandApiDTO
{
}

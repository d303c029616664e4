/*
 * API command implementing a demand; it adds no fields to its base command.
 */
namespace Demands.DTO.Command;

public class ImplementDemandCommandApiDTO : DocumentCommandApiDTO
{
}

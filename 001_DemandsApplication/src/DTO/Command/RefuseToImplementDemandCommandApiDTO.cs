/*
 * API command refusing to implement a demand; it adds no fields to its base command.
 */
namespace Demands.DTO.Command;

public class RefuseToImplementDemandCommandApiDTO : DocumentCommandApiDTO
{
}

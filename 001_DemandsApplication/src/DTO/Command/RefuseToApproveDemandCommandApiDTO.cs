/*
 * API command refusing to approve a demand; it adds no fields to its base command.
 */
namespace Demands.DTO.Command;

public class RefuseToApproveDemandCommandApiDTO : DocumentCommandApiDTO
{
}

/*
 * API command revoking a demand's signing; it adds no fields to its base command.
 */
namespace Demands.DTO.Command;

public class RevokeSignDemandCommandApiDTO : DocumentCommandApiDTO
{
}

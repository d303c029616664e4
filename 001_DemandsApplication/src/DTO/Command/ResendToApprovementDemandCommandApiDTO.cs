/*
 * API command sending a demand to approvement again; it adds no fields.
 */
namespace Demands.DTO.Command;

public class ResendToApprovementDemandCommandApiDTO : DocumentCommandApiDTO
{
}

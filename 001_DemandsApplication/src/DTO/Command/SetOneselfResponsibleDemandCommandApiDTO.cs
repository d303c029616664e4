/*
 * API command making the caller responsible for a demand; it adds no fields.
 */
namespace Demands.DTO.Command;

public class SetOneselfResponsibleDemandCommandApiDTO : DocumentCommandApiDTO
{
}

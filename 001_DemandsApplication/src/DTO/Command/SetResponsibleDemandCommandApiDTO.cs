/*
 * API command making the given appointment responsible for a demand.
 */
namespace Demands.DTO.Command;

public class SetResponsibleDemandCommandApiDTO : DocumentCommandApiDTO
{
    public Guid ResponsibleAppointmentId { get; set; }
}

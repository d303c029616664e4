/*
 * API command sending a demand to acquaintance for the listed appointment ids.
 */
namespace Demands.DTO.Command;

public class SendToAcquaintanceDemandCommandApiDTO : DocumentCommandApiDTO
{
    public List<Guid> AcquaintanceAppointmentsIds { get; set; } = [];
}

/*
 * API command escalating a demand's signing to a signer appointment, which may be null.
 */
namespace Demands.DTO.Command;

public class EscalateSignDemandCommandApiDTO : DocumentCommandApiDTO
{
    public Guid? SignerAppointmentId { get; set; }
}

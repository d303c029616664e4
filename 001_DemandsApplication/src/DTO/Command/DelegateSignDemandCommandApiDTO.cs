/*
 * API command delegating a demand's signing to a signer appointment, which may be null.
 */
namespace Demands.DTO.Command;

public class DelegateSignDemandCommandApiDTO : DocumentCommandApiDTO
{
    public Guid? SignerAppointmentId { get; set; }
}

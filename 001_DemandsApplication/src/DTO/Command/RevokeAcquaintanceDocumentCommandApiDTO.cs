/*
 * API command revoking acquaintance for the listed appointment ids; the list starts empty.
 */
namespace Demands.DTO.Command;

public class RevokeAcquaintanceDocumentCommandApiDTO : DocumentCommandApiDTO
{
    public List<Guid> AcquaintanceAppointmentsIds { get; set; } = [];
}

/*
 * API command revoking coordination for the listed coordinator appointment ids; the list starts
 * empty.
 */
namespace Demands.DTO.Command;

public class RevokeCoordinationDocumentCommandApiDTO : DocumentCommandApiDTO
{
    public List<Guid> CoordinatorsAppointmentsIds { get; set; } = [];
}

/*
 * API command sending a document to one coordinator appointment, with an optional scratch list.
 */
namespace Demands.DTO.Command;

public class SendToCoordinationDocumentCommandApiDTO : DocumentCommandApiDTO
{
    public Guid CoordinatorAppointmentId { get; set; }

    public Guid? ScratchListId { get; set; }
}

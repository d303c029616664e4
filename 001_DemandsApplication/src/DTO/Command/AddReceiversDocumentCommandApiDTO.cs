/*
 * API command adding receivers to a document, each given as an appointment id.
 */
namespace Demands.DTO.Command;

public class AddReceiversDocumentCommandApiDTO : DocumentCommandApiDTO
{
    public List<Guid> ReceiversAppointmentsIds { get; set; } = [];
}

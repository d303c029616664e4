/*
 * Editable form of an implementation task: title, text, number, an optional deadline, a verifier
 * and a responsible verifier, plus attachment, implementor and controller lists that start empty.
 */
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Employees;
namespace Demands.Application.View.DTO.Signatures;
public class ImplementationTaskEditViewDTO : ViewDTO
{
    public Guid Id { get; set; }
    public string Title { get; set; }
    public string Text { get; set; }
    public string Number { get; set; }
    public DateTime? Deadline { get; set; }
    public AppointmentViewDTO Verifier { get; set; }
    public AppointmentViewDTO VerifierResponsible { get; set; }
    public List<AttachmentViewDTO> Attachments { get; set; } = [];
    public List<DocumentImplementorViewDTO> Implementors { get; set; } = [];
    public List<AppointmentViewDTO> Controllers { get; set; } = [];
}

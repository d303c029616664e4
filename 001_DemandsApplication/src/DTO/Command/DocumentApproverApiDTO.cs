namespace Demands.DTO.Command;

/// <summary>
/// An approver of a create or edit command: the appointment and its place in the route (0 when
/// the list order gives it).
/// </summary>
public class DocumentApproverApiDTO : ApiDTO
{
    public Guid AppointmentId { get; set; }

    public int Order { get; set; }
}

namespace Demands.DTO.Command;

public class SetResponsiblesDemandCommandApiDTO : DocumentCommandApiDTO
{
    public List<ResponsibleApiDTO> Responsibles { get; set; } = [];

    /// <summary>
    /// One responsible: an appointment or an org unit. With AllowAssignOneself the appointment's
    /// own org unit becomes the responsible.
    /// </summary>
    public class ResponsibleApiDTO
    {
        public Guid? AppointmentId { get; set; }

        public Guid? OrgUnitId { get; set; }

        public DateTime? Deadline { get; set; }

        public string Comment { get; set; }

        public bool AllowAssignOneself { get; set; }
    }
}

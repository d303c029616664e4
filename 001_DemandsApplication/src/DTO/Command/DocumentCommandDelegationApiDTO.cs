namespace Demands.DTO.Command;

/// <summary>
/// On whose behalf a command is given: the empowerment slot, the granter's appointment and the
/// receiver's profile, by id.
/// </summary>
public class DocumentCommandDelegationApiDTO : ApiDTO
{
    public Guid EmpowermentSlotId { get; set; }

    public Guid GranterAppointmentId { get; set; }

    public Guid ReceiverProfileId { get; set; }

    public DateTime GrantTime { get; set; }
}

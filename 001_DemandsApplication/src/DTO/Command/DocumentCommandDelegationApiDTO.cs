namespace Demands.DTO.Command;

/// <summary>
/// The empowerment under which a command is given: the empowerment slot, the granter's
/// appointment and the receiving profile.
/// </summary>
public class DocumentCommandDelegationApiDTO : ApiDTO
{
    public Guid EmpowermentSlotId { get; set; }

    public Guid GranterId { get; set; }

    public Guid ReceiverProfileId { get; set; }

    public DateTime GrantTime { get; set; }
}

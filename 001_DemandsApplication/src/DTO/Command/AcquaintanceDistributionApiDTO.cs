namespace Demands.DTO.Command;

/// <summary>
/// Who the document is sent to for acquaintance: appointments and whole org units, by id.
/// </summary>
public class AcquaintanceDistributionApiDTO : ApiDTO
{
    public List<Guid> AppointmentsIds { get; set; } = [];

    public List<Guid> OrgUnitsIds { get; set; } = [];
}

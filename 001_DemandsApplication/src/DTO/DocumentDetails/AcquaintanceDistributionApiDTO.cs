namespace Demands.DTO.DocumentDetails;

/// <summary>
/// Who gets the document for acquaintance: appointments and org units, by id.
/// </summary>
public class AcquaintanceDistributionApiDTO : ApiDTO
{
    public List<Guid> Appointments { get; set; } = new();

    public List<Guid> OrgUnits { get; set; } = new();
}

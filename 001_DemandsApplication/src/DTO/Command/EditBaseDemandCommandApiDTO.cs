namespace Demands.DTO.Command;

/// <summary>
/// Base of the commands that create or edit a document.
/// </summary>
public abstract class EditBaseDemandCommandApiDTO : DocumentCommandApiDTO
{
    public string Title { get; set; }

    public string Text { get; set; }

    public DateTime? Deadline { get; set; }

    public DocumentTypeApiDTO DocumentType { get; set; }

    public Guid? InnerChiefApproverAppointmentId { get; set; }

    public Guid? RatifierAppointmentId { get; set; }

    public Dictionary<string, object> CustomFields { get; set; } = new();
}

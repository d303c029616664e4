using Demands.DTO.DocumentDetails;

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

    public List<AttachmentApiDTO> Attachments { get; set; } = new();

    public DocumentCommandDelegationApiDTO CommandDelegation { get; set; }

    /// <summary>
    /// The appointments, by id, of the approvers, receivers and implementors; approvers are
    /// approving in the order given.
    /// </summary>
    public List<Guid> InnerEmployeeApprovers { get; set; } = new();

    public List<Guid> OuterApprovers { get; set; } = new();

    public List<Guid> Receivers { get; set; } = new();

    public List<Guid> Implementors { get; set; } = new();

    /// <summary>
    /// The name of the security classification.
    /// </summary>
    public string SecurityClassification { get; set; }

    public AcquaintanceDistributionApiDTO AcquaintanceDistribution { get; set; } = new();
}

using Demands.Core.Model;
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

    public List<AttachmentApiDTO> Attachments { get; set; } = [];

    /// <summary>
    /// The empowerment under which the command is given for another profile; null when the
    /// profile acts for itself.
    /// </summary>
    public DocumentCommandDelegationApiDTO CommandDelegation { get; set; }

    /// <summary>
    /// Appointment ids of the implementors.
    /// </summary>
    public List<Guid> Implementors { get; set; } = [];

    public List<DocumentApproverApiDTO> InnerEmployeeApprovers { get; set; } = [];

    public List<DocumentApproverApiDTO> OuterApprovers { get; set; } = [];

    public List<DocumentApproverApiDTO> Receivers { get; set; } = [];

    public SecurityClassification SecurityClassification { get; set; }

    public AcquaintanceDistributionApiDTO AcquaintanceDistribution { get; set; } = new();
}

/*
 * Read view of an implementation task; Title and ImplementationState must be set at construction,
 * and each collection defaults to empty and is exposed as IReadOnlyCollection.
 */
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Employees;
namespace Demands.Application.View.DTO.Signatures;
public class ImplementationTaskViewDTO : ViewDTO
{
    public Guid Id { get; set; }
    public string Number { get; set; }
    public required string Title { get; set; }
    public string Text { get; set; }
    public DateTime? Deadline { get; set; }
    /// <summary>
    /// Kept apart from Deadline; either of the two may be null.
    /// </summary>
    public DateTime? EffectiveDeadline { get; set; }
    public required string ImplementationState { get; set; }
    public IReadOnlyCollection<AttachmentViewDTO> Attachments { get; set; } = [];
    public IReadOnlyCollection<BadgeViewDTO> Badges { get; set; } = [];
    /// <summary>
    /// The compact view keeps implementor appointments and org units in separate lists, while
    /// DetailedViewImplementors holds signature slot views.
    /// </summary>
    public IReadOnlyCollection<AppointmentViewDTO> CompactViewImplementorsAppointments { get; set; } = [];
    public IReadOnlyCollection<OrgUnitViewDTO> CompactViewImplementorsOrgUnits { get; set; } = [];
    public IReadOnlyCollection<SignatureSlotViewDTO> DetailedViewImplementors { get; set; } = [];
    public IReadOnlyCollection<AppointmentViewDTO> Controllers { get; set; } = [];
}

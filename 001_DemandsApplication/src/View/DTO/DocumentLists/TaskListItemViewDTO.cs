/*
 * One task row in a task list, linked to its document through DocumentId and DocumentNumber and to
 * its root through RootId. Badges starts empty, while the deadline flags and HasTitle are plain
 * values filled by whoever builds the row.
 */
using Demands.Application.View.DTO.Employees;

namespace Demands.Application.View.DTO.DocumentLists;

public class TaskListItemViewDTO : ViewDTO, IListItemViewDTO
{
    public Guid Id { get; set; }
    public IconViewDTO Icon { get; set; }
    public string Title { get; set; }
    public bool HasTitle { get; set; }
    public string Subtitle { get; set; }
    public IReadOnlyCollection<BadgeViewDTO> Badges { get; set; } = [];
    public Guid DocumentId { get; set; }
    public string DocumentNumber { get; set; }
    public bool IsDeadlineExpired { get; set; }
    public bool IsPredeadlineExpired{ get; set; }
    public AppointmentViewDTO Responsible { get; set; }
    public Guid RootId { get; set; }
    public DateTime? TaskImplementedTime { get; set; }
}

using Demands.Core.Model.Profiles;

namespace Demands.DTO.Employee;

/// <summary>
/// A profile: the real employee acting on an appointment in one of the profile kinds.
/// </summary>
public class ProfileApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public ProfileType Type { get; set; }

    public string Name { get; set; }

    public Guid RealEmployeeId { get; set; }

    public Guid EmployeeId { get; set; }

    public Guid AppointmentId { get; set; }

    public bool IsEnabled { get; set; }
}

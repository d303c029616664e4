/*
 * Identifies a profile by its type, real employee id and appointment id, on top of the inherited
 * Id.
 */
using Demands.Core.Model.Profiles;

namespace Demands.Core.Data.DTO
{
    public class ProfileDataDTO : EntityDataDTO
    {
        public ProfileType Type { get; set; }

        public Guid RealEmployeeId { get; set; }

        public Guid AppointmentId { get; set; }
    }
}

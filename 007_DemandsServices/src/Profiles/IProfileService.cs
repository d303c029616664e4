/*
 * Lists profiles, plain or aggregated, either owned by an employee or including a given
 * appointment, in matching method pairs.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Profiles;

public interface IProfileService
{
    List<Profile> GetMyProfiles(Employee employee);
    List<Profile> GetProfilesWithMe(Appointment appointment);
    List<AggregatedProfile> GetMyAggregatedProfiles(Employee employee);
    List<AggregatedProfile> GetAggregatedProfilesWithMe(Appointment appointment);
}

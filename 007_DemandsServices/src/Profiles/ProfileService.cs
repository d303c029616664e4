using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;

namespace Demands.Services.Profiles;

/// <summary>
/// Profiles built from the org structure: a personal profile for each appointment of the employee,
/// an assistant profile for each actual assistance relation, a substitute profile for each
/// substitution in effect today and a successor profile for each successor relation. Nothing is
/// stored: the ids are rebuilt from the same triple every time.
/// </summary>
public class ProfileService(IOrgRelationService orgRelationService, ISubstitutionService substitutionService) : IProfileService
{
    public List<Profile> GetMyProfiles(Employee employee)
    {
        var profiles = employee.Appointments.Select(x => Profile.CreatePersonal(employee, x)).ToList();
        profiles.AddRange(orgRelationService.GetActualAssistantRelations(employee).Select(x => Profile.CreateAssistant(employee, x.Appointment)));
        profiles.AddRange(substitutionService.GetActualOnly()
            .Where(x => x.Substitute.Id == employee.Id)
            .Select(x => Profile.CreateSubstitute(employee, x.Appointment)));
        profiles.AddRange(orgRelationService.GetSuccessorRelations(employee).Select(x => Profile.CreateSuccessor(employee, x.Dependent)));
        return profiles.DistinctBy(x => x.Id).ToList();
    }

    public List<Profile> GetProfilesWithMe(Appointment appointment)
    {
        var profiles = new List<Profile> { Profile.CreatePersonal(appointment) };
        profiles.AddRange(orgRelationService.GetActualAssistantRelations(appointment).Select(x => Profile.CreateAssistant(x.Assistant, appointment)));
        profiles.AddRange(substitutionService.GetActualOnly()
            .Where(x => x.Appointment.Id == appointment.Id)
            .Select(x => Profile.CreateSubstitute(x.Substitute, appointment)));
        profiles.AddRange(orgRelationService.GetSuccessorRelations(appointment).Select(x => Profile.CreateSuccessor(x.Principle, appointment)));
        return profiles.DistinctBy(x => x.Id).ToList();
    }

    /// <summary>
    /// One aggregated profile per personal profile, the main appointment first, then the active ones,
    /// then the latest. The roles held for others (assistant, substitute, successor) join the first
    /// of them; an employee with no appointment of his own gets one aggregated profile per role.
    /// </summary>
    public List<AggregatedProfile> GetMyAggregatedProfiles(Employee employee)
    {
        var profiles = GetMyProfiles(employee);
        var personal = profiles.Where(x => x.Type == ProfileType.Personal)
            .OrderByDescending(x => x.Appointment.IsMain)
            .ThenByDescending(x => x.IsEnabled)
            .ThenByDescending(x => x.Appointment.From)
            .ToList();
        var roles = profiles.Where(x => x.Type != ProfileType.Personal).ToList();

        if (!personal.Any())
        {
            return roles.Select(x => new AggregatedProfile(x, [x])).ToList();
        }

        return personal
            .Select((x, index) => new AggregatedProfile(x, index == 0 ? roles.Prepend(x) : [x]))
            .ToList();
    }

    public List<AggregatedProfile> GetAggregatedProfilesWithMe(Appointment appointment)
    {
        return GetProfilesWithMe(appointment)
            .Select(x => x.RealEmployee)
            .DistinctBy(x => x.Id)
            .SelectMany(GetMyAggregatedProfiles)
            .Where(x => x.Profiles.Any(p => p.Appointment.Id == appointment.Id))
            .ToList();
    }
}

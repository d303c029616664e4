using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Profiles;

public static class Profiles
{
    public static Profile CreatePersonalProfile(Appointment appointment)
    {
        // The profile is built from the appointment's own employee, so no separate employee is
        // passed.
        return Profile.CreatePersonal(appointment.Employee, appointment);
    }

    public static List<Profile> For(Employee employee)
    {
        return Service<IProfileService>.GetInstance().GetMyProfiles(employee);
    }

    /// <summary>
    /// Uses RealEmployee rather than any other employee on the user when looking up profiles.
    /// </summary>
    public static List<Profile> For(User user)
    {
        return Service<IProfileService>.GetInstance().GetMyProfiles(user.RealEmployee);
    }

    public static List<AggregatedProfile> AggregatedFor(Employee employee)
    {
        return Service<IProfileService>.GetInstance().GetMyAggregatedProfiles(employee);
    }

    /// <summary>
    /// Same as the employee overload, keyed by the user's RealEmployee.
    /// </summary>
    public static List<AggregatedProfile> AggregatedFor(User user)
    {
        return Service<IProfileService>.GetInstance().GetMyAggregatedProfiles(user.RealEmployee);
    }

    /// <summary>
    /// Получает список профилей, в которых есть указанная должность.
    /// </summary>
    /// <param name="appointment">Должность, которая ищется в профилях.</param>
    /// <returns>Список профилей с указанной должностью.</returns>
    public static List<Profile> With(Appointment appointment)
    {
        // Reverse lookup: profiles that contain this appointment, not profiles owned by it.
        return Service<IProfileService>.GetInstance().GetProfilesWithMe(appointment);
    }

    /// <summary>
    /// Получает список агрегированных профилей, в которых есть указанная должность.
    /// </summary>
    /// <param name="appointment">Должность, которая ищется в профилях.</param>
    /// <returns>Список агрегированных профилей с указанной должностью.</returns>
    public static List<AggregatedProfile> AggregatedWith(Appointment appointment)
    {
        return Service<IProfileService>.GetInstance().GetAggregatedProfilesWithMe(appointment);
    }
}

using Demands.Core.Model;
using Demands.Core.Model.Organization;

namespace Demands.Services.Extensions;

public static class UserExtensions
{
    public static List<Guid> GetHolders(this IUserService self)
    {
        // With no current user this returns an empty list. Holder ids shared by several profiles
        // appear only once.
        return self.User?.AggregatedProfile.Profiles.SelectMany(x => x.GetHolders()).Distinct().ToList() ??
               new List<Guid>();
    }

    /// <summary>
    /// Является ли пользователь администратором
    /// </summary>
    public static bool IsAdmin(
        this IUserService self)
    {
        // FOR COMPABILITY WITH ACTIVE DIRECTORY - USE ROLE "Admin" ONLY
        return self?.Roles.Contains("Admin") == true;
    }

    public static bool IsImpersonator(
        this IUserService self)
    {
        // Matches either impersonation role. The null-conditional makes a null service return
        // false.
        return self?.Roles.ContainsAny("Impersonator", "ReadOnlyImpersonator") == true;
    }
    
    /// <summary>
    /// Является ли пользователь редактором должностей
    /// </summary>
    public static bool IsRoleAdmin(
        this IUserService self)
    {
        return self?.Roles.Contains("OrgUnitsRolesEditor") == true;
    }

    /// <summary>
    /// Является ли пользователь редактором штатного расписания
    /// </summary>
    public static bool IsOrgStructureEditor(
        this IUserService self)
    {
        return self?.Roles.Contains("OrgStructureEditor") == true;
    }

    public static string? GetAvatarUrlOf(this IUserService self, Employee employee)
    {
        // Avatars depend on the real employee's permission, so when no user is present the result
        // is null.
        return self.User?.RealEmployee.CanViewAvatars ?? false
            ? employee.AvatarUrl
            : null;
    }
}

/*
 * Checks a permission on any IProfileContext by testing whether its Permissions collection
 * contains it.
 */
using Demands.Core.Model.Profiles;

namespace Demands.Services.Profiles;

public static class ProfileContextExtensions
{
    public static bool HasPermission(this IProfileContext self, ProfilePermission permission)
    {
        return self.Permissions.Contains(permission);
    }
}

/*
 * Allows impersonation when the user's roles include either impersonator role, ignoring letter
 * case.
 */
namespace Demands.Services.Public;

public class ImpersonationProvider : IImpersonationProvider
{
    public virtual bool CanImpersonate(IEnumerable<string> userRoles)
    {
        return userRoles.ContainsAny(["Impersonator", "ReadOnlyImpersonator"],
            StringComparer.OrdinalIgnoreCase);
    }
}
